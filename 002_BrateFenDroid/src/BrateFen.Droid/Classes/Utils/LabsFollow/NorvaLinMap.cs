using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;

namespace BrateFen.Droid.Classes.Utils.LabsFollow
{
    // The page of the airport's indoor map (NorvaLin's web map), from the app's assets.
    // Its placeholders: {baseURL} (the indoor-location server), {compact} (the small map of the home), and, for the
    // guide to a shop (codSpec), {lat} {lon} {target} {codspec}; for the guide to a target, {target}; {floor}.
    public static class NorvaLinMap
    {
        const string MAP_ASSET = "html/norvalin_map.html";
        const string MAP_CODSPEC_ASSET = "html/norvalin_map_codspec.html";

        public static async Task<string> GetHTMLMap(Context context, bool compact, bool withCodSpec)
        {
            string html;
            using (var reader = new StreamReader(context.Assets.Open(withCodSpec ? MAP_CODSPEC_ASSET : MAP_ASSET)))
            {
                html = await reader.ReadToEndAsync();
            }
            return html.Replace("{compact}", compact ? "true" : "false");
        }
    }
}
