// Stand-in for the Fingerprint plugin 1.x (Plugin.Fingerprint, .Abstractions, .Dialog): the plugin's dialog fragment shows its status text and buttons;
// the phone's sensor, which the Device holds (`finger ok|fail`, `finger enrol`): available once a finger is set up on the phone; authenticating
// shows the prompt (the dialog type the app sets) on the activity the app's resolver gives and waits for a finger, the prompt's buttons cancel it.
using System;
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

        // A new phone (data folder) has no finger set up.
        static FingerprintSensor()
        {
            Stubs.DeviceStorage.Reset += () => Enrolled = false;
        }

        // A finger is set up on the phone.
        public static bool Enrolled { get; set; }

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

namespace Plugin.Fingerprint
{
    using Plugin.Fingerprint.Abstractions;
    using Plugin.Fingerprint.Dialog;

    public static class CrossFingerprint
    {
        static Func<Android.App.Activity> activityResolver = () => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
        static Type dialogType = typeof(FingerprintDialogFragment);

        public static IFingerprint Current { get; } = new Sensor();

        public static void SetCurrentActivityResolver(Func<Android.App.Activity> resolver)
        {
            activityResolver = resolver;
        }

        public static void SetDialogFragmentType<TFragment>() where TFragment : FingerprintDialogFragment
        {
            dialogType = typeof(TFragment);
        }

        sealed class Sensor : IFingerprint
        {
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
            {
                return Task.FromResult(FingerprintSensor.Enrolled);
            }

            public async Task<FingerprintAuthenticationResult> AuthenticateAsync(string reason, CancellationToken cancellationToken = default(CancellationToken))
            {
                var dialog = (FingerprintDialogFragment)Activator.CreateInstance(dialogType);
                dialog.Reason = reason;
                dialog.Show(activityResolver().FragmentManager, "fingerprint");
                var result = new FingerprintAuthenticationResult();
                try
                {
                    result.Status = await FingerprintSensor.WaitForFinger() ? FingerprintAuthenticationResultStatus.Succeeded : FingerprintAuthenticationResultStatus.Failed;
                }
                catch (TaskCanceledException)
                {
                    result.Status = FingerprintAuthenticationResultStatus.Canceled;
                }
                dialog.Dismiss();
                return result;
            }
        }
    }
}

namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAuthenticationResultStatus
    {
        Succeeded,
        Failed,
        Canceled
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;

        public FingerprintAuthenticationResultStatus Status { get; set; }
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);

        Task<FingerprintAuthenticationResult> AuthenticateAsync(string reason, CancellationToken cancellationToken = default(CancellationToken));
    }
}

namespace Plugin.Fingerprint.Dialog
{
    // The plugin's dialog: a vertical layout with the status text (fingerprint_status) and two buttons (fingerprint_cancel, btnSkip), ids of the app's resources.
    public class FingerprintDialogFragment : Android.App.DialogFragment
    {
        internal string Reason;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            LinearLayout root = new LinearLayout(inflater.Context);
            root.Orientation = Orientation.Vertical;
            TextView status = new TextView(inflater.Context);
            status.Id = IdOf(inflater, "fingerprint_status");
            status.Text = Reason;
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
