/*
 * Modulo whose result for negative v lands in [0, n). For example, -1 with n = 5 gives (-1 + 5) %
 * 5 = 4, where plain % gives -1.
 */
namespace Fragment.Extensions
{
    public static class MathExtensions
    {
        public static int NegativeMod(this int v, int n)
        {
            if (v < 0)
            {
                return (v % n + n) % n;
            }
            
            return v % n;
        }
    }
}
