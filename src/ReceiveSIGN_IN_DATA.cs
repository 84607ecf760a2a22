/// <summary>
/// Wraps one SignInData record as the payload of ReceiveGET_SIGN_IN_DATA.
/// </summary>
public class ReceiveSIGN_IN_DATA
{
	public SignInData signInData;
}
