/// <summary>
/// Data row with id, current and next stage, signIn and an int reward array.
/// </summary>
public class SigninTable
{
    public int       id;
    public int       currentStage;
    public int       nextStage;
    public int       signIn;
    public int[]     reward;
}
