/// <summary>
/// One sign-in record: its stage, signNum, a long updateTime and the accountId.
/// </summary>
public class SignInData
{
	public int id;
	public int stage;
	public int signNum;
	public long updateTime;
	public int accountId;
}
