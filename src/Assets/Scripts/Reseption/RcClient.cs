/*
 * Singleton that hands out the shared Rc instance.
 */
using MMO.Client.Unity.Reseption;

namespace Reseption
{
    public class RcClient
    {
        public static readonly RcClient Instance = new RcClient();

        public Rc Rc { get { return Rc.Instance; } }
    }
}
