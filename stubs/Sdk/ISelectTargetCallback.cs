// Stand-in for the in-app billing SDK's store-targeting callback interface.
public interface ISelectTargetCallback
{
	void TARGETING_SUCCESS(int target);
	void TARGETING_FAILED(int error);
}
