// Stand-in for the in-app billing SDK's licence-check callback interface.
public interface ILicenseCallback
{
	void AUTHORIZE_LICENSE_SUCCESS(object stateValue);
	void AUTHORIZE_LICENSE_FAILED(object stateValue);
}
