// Stands in for Boo.Lang's runtime services, which no registry serves: not the Boo runtime, only
// the string join the scripts call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}
	}
}
