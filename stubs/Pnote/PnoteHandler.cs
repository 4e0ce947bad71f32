// Stand-in for the Pnote push-notification SDK (PnoteHandler, PnoteHandlerExtension): no push service; keeps the registration.
using UnityEngine;

public static class PnoteHandler
{
	internal static string registeredGuid;

	public static void InitGUID(string guid)
	{
		registeredGuid = guid;
		Debug.Log("Pnote: registered for push as " + guid);
	}
}

public static class PnoteHandlerExtension
{
	public static void Unregister()
	{
		Debug.Log("Pnote: unregistered " + PnoteHandler.registeredGuid);
		PnoteHandler.registeredGuid = null;
	}
}
