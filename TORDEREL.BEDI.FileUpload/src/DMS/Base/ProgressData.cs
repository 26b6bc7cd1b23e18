/*
 * Holds one progress message text as a value type.
 */
namespace TORDEREL.DMS.Base
{
    public struct ProgressData
    {
        public string      Text;
        public ProgressData (string text)
        {
            Text  = text;
        }
    }
}
