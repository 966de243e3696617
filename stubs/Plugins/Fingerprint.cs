// Stand-in for the Fingerprint plugin 1.x (Plugin.Fingerprint, .Abstractions, .Dialog): the prompt is the plugin's dialog fragment (or the type the app
// sets), shown on the activity the app's resolver gives, with its status text and buttons; the phone's sensor answers it (a finger recognised or not),
// its buttons cancel it. The sensor is available once a finger has been set up on the phone (touched with no prompt open).
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Plugin.Fingerprint.Abstractions;
using Plugin.Fingerprint.Dialog;

namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAuthenticationResultStatus
    {
        Unknown,
        Succeeded,
        FallbackRequested,
        Failed,
        Canceled,
        TooManyAttempts,
        NotAvailable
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

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        static Func<Activity> activityResolver = () => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
        static Type dialogType = typeof(FingerprintDialogFragment);
        static FingerprintDialogFragment prompt;
        static bool enrolled;

        // A new phone (data folder) has no finger set up.
        static CrossFingerprint()
        {
            Stubs.DeviceStorage.Reset += () => enrolled = false;
        }

        public static IFingerprint Current { get; } = new Sensor();

        public static void SetCurrentActivityResolver(Func<Activity> resolver)
        {
            activityResolver = resolver;
        }

        public static void SetDialogFragmentType<TFragment>() where TFragment : FingerprintDialogFragment
        {
            dialogType = typeof(TFragment);
        }

        // Stand-in only: a finger on the phone's sensor, recognised or not, answers the open prompt; with none open, a recognised
        // finger is set up on the phone (false).
        public static bool Touch(bool recognised)
        {
            FingerprintDialogFragment open = Interlocked.Exchange(ref prompt, null);
            if (open == null)
            {
                enrolled |= recognised;
                return false;
            }
            Looper.MainLooper.Post(() => open.Finish(recognised ? FingerprintAuthenticationResultStatus.Succeeded : FingerprintAuthenticationResultStatus.Failed));
            return true;
        }

        sealed class Sensor : IFingerprint
        {
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false)
            {
                return Task.FromResult(enrolled);
            }

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(string reason, CancellationToken cancellationToken = default(CancellationToken))
            {
                var dialog = (FingerprintDialogFragment)Activator.CreateInstance(dialogType);
                dialog.Reason = reason;
                prompt = dialog;
                dialog.Show(activityResolver().FragmentManager, "fingerprint");
                return dialog.Result.Task;
            }
        }
    }
}

namespace Plugin.Fingerprint.Dialog
{
    // The plugin's dialog: a vertical layout with the status text (fingerprint_status) and two buttons (fingerprint_cancel, btnSkip), ids of the app's resources.
    public class FingerprintDialogFragment : Android.App.DialogFragment
    {
        internal readonly TaskCompletionSource<FingerprintAuthenticationResult> Result =
            new TaskCompletionSource<FingerprintAuthenticationResult>(TaskCreationOptions.RunContinuationsAsynchronously);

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
            cancel.Click += (sender, e) => Finish(FingerprintAuthenticationResultStatus.Canceled);
            root.AddView(cancel);
            Button skip = new Button(inflater.Context);
            skip.Id = IdOf(inflater, "btnSkip");
            skip.Text = "Skip";
            skip.Click += (sender, e) => Finish(FingerprintAuthenticationResultStatus.Canceled);
            root.AddView(skip);
            return root;
        }

        internal void Finish(FingerprintAuthenticationResultStatus status)
        {
            Dismiss();
            Result.TrySetResult(new FingerprintAuthenticationResult { Status = status });
        }

        static int IdOf(LayoutInflater inflater, string name)
        {
            return inflater.Context.Resources.GetIdentifier(name, "id", inflater.Context.PackageName);
        }
    }
}
