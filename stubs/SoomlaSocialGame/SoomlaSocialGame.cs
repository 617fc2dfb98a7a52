// Stand-in for the SoomlaSocialGame plug-in namespace: GameOverMenu.cs imports it and uses nothing from it.
// A namespace exists in a compiled library only through a type, hence the empty marker.
namespace SoomlaSocialGame
{
	public static class NamespaceMarker
	{
	}
}
