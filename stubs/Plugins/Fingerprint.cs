// Stand-in for the Fingerprint plugin 1.x (Plugin.Fingerprint.Dialog): the plugin's dialog fragment shows its status text and buttons;
// the phone's sensor, which the Device holds (`finger ok|fail`).
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Plugin.Fingerprint
{
    // The phone's fingerprint sensor: a prompt waits for a finger; the Device lays one on it, recognized or not; the prompt's end stops the wait.
    public static class FingerprintSensor
    {
        static TaskCompletionSource<bool> waiting;

        // True when the finger laid on the sensor is the enrolled one.
        public static Task<bool> WaitForFinger()
        {
            var next = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Interlocked.Exchange(ref waiting, next)?.TrySetCanceled();
            return next.Task;
        }

        // A finger on the sensor: false when nothing waits for it.
        public static bool Touch(bool recognized)
        {
            var prompt = Interlocked.Exchange(ref waiting, null);
            return prompt != null && prompt.TrySetResult(recognized);
        }

        public static void Stop()
        {
            Interlocked.Exchange(ref waiting, null)?.TrySetCanceled();
        }
    }
}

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

        // The prompt gone, the sensor stops waiting.
        public override void OnDismiss(Android.App.IDialogInterface dialog)
        {
            FingerprintSensor.Stop();
            base.OnDismiss(dialog);
        }

        static int IdOf(LayoutInflater inflater, string name)
        {
            return inflater.Context.Resources.GetIdentifier(name, "id", inflater.Context.PackageName);
        }
    }
}
