// Stand-in for the in-app billing SDK's error details, handed to BUY_FAILED.
public class ErrorStateValue
{
	public int errorCode;
	public string errorValue;
	public string errorMsg;
}
