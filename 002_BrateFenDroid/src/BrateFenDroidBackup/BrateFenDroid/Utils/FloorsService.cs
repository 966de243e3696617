/*
 * Derives a floor number from a map string.
 */
namespace BrateFen.Utils
{
    public class FloorService
    {
        public static string GetFloorNumber(string map)
        {
            if (map == null) return "1";
            // Takes the last character, so "MAP2" gives "2"; an empty string throws.
            return map[map.Length-1].ToString();
        }
    }
}
