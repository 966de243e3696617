/*
 * Declares a class whose public parameterless constructor sets no state.
 */
using System.Net.Http;
using System.Net.Http.Headers;

namespace BrateFen.Utils
{
    public class NorvaLinUtils
    {
        public NorvaLinUtils()
        {
        }
    }
}
