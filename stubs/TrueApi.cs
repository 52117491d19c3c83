// Stand-in for TrueApi remote config: no config server here; values are set by a test, a key with none gives the default.
using System.Collections.Generic;

namespace TrueApi
{
    public class Core : SA.Common.Pattern.Singleton<Core>
    {
        public Dictionary<string, int> m_values = new Dictionary<string, int>();

        public int GetCfgInt(string key, int defaultValue)
        {
            int value;
            return m_values.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
