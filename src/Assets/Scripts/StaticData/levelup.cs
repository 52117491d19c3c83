/*
 * One level row: an xp value and a name, both nullable SQL types.
 */
using System.Data.SqlTypes;

namespace StaticData
{
    public class levelup
    {
        public SqlInt32 xp;
        public SqlString name;
    }
}
