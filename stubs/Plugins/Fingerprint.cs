// Stand-in for the Fingerprint plugin 1.x (Plugin.Fingerprint.Dialog): the plugin's dialog fragment shows its status text and buttons.
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Plugin.Fingerprint.Dialog
{
    // The plugin's dialog: a vertical layout with the status text (fingerprint_status) and two buttons (fingerprint_cancel, btnSkip), ids of the app's resources.
    public class FingerprintDialogFragment : Android.App.DialogFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            LinearLayout root = new LinearLayout(inflater.Context);
            root.Orientation = Orientation.Vertical;
            TextView status = new TextView(inflater.Context);
            status.Id = IdOf(inflater, "fingerprint_status");
            root.AddView(status);
            Button cancel = new Button(inflater.Context);
            cancel.Id = IdOf(inflater, "fingerprint_cancel");
            cancel.Text = "Cancel";
            cancel.Click += (sender, e) => Dismiss();
            root.AddView(cancel);
            Button skip = new Button(inflater.Context);
            skip.Id = IdOf(inflater, "btnSkip");
            skip.Text = "Skip";
            skip.Click += (sender, e) => Dismiss();
            root.AddView(skip);
            return root;
        }

        static int IdOf(LayoutInflater inflater, string name)
        {
            return inflater.Context.Resources.GetIdentifier(name, "id", inflater.Context.PackageName);
        }
    }
}
