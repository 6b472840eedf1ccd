// Stand-in for Boo.Lang, which no registry serves: Text.cs names the namespace and uses nothing in
// it, and a namespace is seen from another assembly only through a type.
namespace Boo.Lang
{
	internal static class Placeholder
	{
	}
}
