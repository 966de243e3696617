using System;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Registration
{
    // A page of the registration: it checks its fields (raising Error with what is wrong), writes them into the user, shows them back.
    public interface IRegistrationStep
    {
        bool CheckForm();

        User FillUserData(User user);

        void SetUser(User user);
    }

    public class ErrorEventArgs : EventArgs
    {
        public string ErrorMessage { get; private set; }

        public ErrorEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }
}
