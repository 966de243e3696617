/*
 * Base of the registration pages: the constructor inflates the given layout into the view itself,
 * so FindViewById works from the subclass constructor on, and the helpers read and write its
 * EditTexts by id.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace BrateFen.Droid.Classes.CustomComponents.Registration
{
    // What the registration pages share: their layout, inflated into them, and the Error event.
    public abstract class RegistrationStep : LinearLayout
    {
        public event EventHandler<ErrorEventArgs> Error;

        protected RegistrationStep(Context context, IAttributeSet attrs, int layout) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            Inflate(context, layout, this);
        }

        /// <summary>
        /// Raises Error and returns false, so a CheckForm can report and stop with a single return
        /// Fail(...).
        /// </summary>
        protected bool Fail(string message)
        {
            Error?.Invoke(this, new ErrorEventArgs(message));
            return false;
        }

        /// <summary>
        /// Trimmed, with null read as empty, so a field of only spaces counts as missing.
        /// </summary>
        protected string TextOf(int id)
        {
            return FindViewById<EditText>(id).Text?.Trim() ?? "";
        }

        protected void SetHint(int id, string hint)
        {
            FindViewById<EditText>(id).Hint = hint;
        }

        protected void SetText(int id, string text)
        {
            FindViewById<EditText>(id).Text = text ?? "";
        }
    }
}
