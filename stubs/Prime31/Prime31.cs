// Stand-in for the Prime31 plug-in namespace: the game only imports it (DialogButton.cs) and calls nothing in it;
// this empty type makes the namespace exist.
namespace Prime31
{
	public static class Prime31Namespace
	{
	}
}
