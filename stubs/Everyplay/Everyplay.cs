// Stand-in for the Everyplay gameplay-recording plug-in: it never records and no face cam session runs.
public static class Everyplay
{
	public static bool IsRecording() { return false; }
	public static void StopRecording() { }
	public static bool FaceCamIsSessionRunning() { return false; }
	public static void FaceCamStopSession() { }
}
