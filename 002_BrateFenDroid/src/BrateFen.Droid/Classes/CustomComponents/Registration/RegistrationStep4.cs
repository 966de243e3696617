/*
 * Builds the consent boxes at run time from ControlProperties.GetConsents and keeps them in
 * consents by their id; the other methods look boxes up there by fixed ids. SetFlow must have
 * finished before CheckForm, FillUserData or SetUser mean anything: until then the dictionary is
 * empty, CheckForm passes and every consent reads false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Android.Widget;
using BrateFen.Models;
using BrateFen.Services.PropertiesServices;

namespace BrateFen.Droid.Classes.CustomComponents.Registration
{
    // The consents (privacy and marketing), as the middleware lists them (with the card's own when joining ViaMilano);
    // the first one is required.
    public class RegistrationStep4 : RegistrationStep, IRegistrationStep
    {
        /// <summary>
        /// Consent id to its box; ids 1, 2, 3 and 5 are the ones copied to and from the User.
        /// </summary>
        readonly Dictionary<int, CheckBox> consents = new Dictionary<int, CheckBox>();

        public RegistrationStep4(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.registration_step4)
        {
        }

        public async Task SetFlow(bool isVmp)
        {
            var container = FindViewById<LinearLayout>(Resource.Id.reg_consents_container);
            // Both the views and the map are cleared first, so calling SetFlow again, for instance
            // with the other flow, does not stack a second set of boxes.
            container.RemoveAllViews();
            consents.Clear();

            await AddConsents(container, false);
            if (isVmp)
                await AddConsents(container, true);
        }

        async Task AddConsents(LinearLayout container, bool isVmp)
        {
            var response = await ControlProperties.SharedInstance.GetConsents(isVmp);
            // A missing, failed or empty response adds no boxes for that set and raises no error.
            if (response == null || response.Error || response.Value == null)
                return;
            foreach (var consent in response.Value)
            {
                var check = new CheckBox(Context);
                check.Text = String.IsNullOrEmpty(consent.Text) ? consent.Label : consent.Text;
                container.AddView(check);
                // When both sets use the same id, the later box takes the entry while both stay on
                // screen.
                consents[consent.Id] = check;
            }
        }

        public bool CheckForm()
        {
            CheckBox privacy;
            // Consent 1 is required only if the response listed it.
            if (consents.TryGetValue(1, out privacy) && !privacy.Checked)
                return Fail(AppResources.Strings.REGISTER_ERROR_PRIVACY);
            return true;
        }

        public User FillUserData(User user)
        {
            user.Privacy1 = IsChecked(1);
            user.Privacy2 = IsChecked(2);
            user.Privacy3 = IsChecked(3);
            user.Privacy5 = IsChecked(5);
            return user;
        }

        public void SetUser(User user)
        {
            SetChecked(1, user.Privacy1);
            SetChecked(2, user.Privacy2);
            SetChecked(3, user.Privacy3);
            SetChecked(5, user.Privacy5);
        }

        bool IsChecked(int id)
        {
            CheckBox check;
            return consents.TryGetValue(id, out check) && check.Checked;
        }

        void SetChecked(int id, bool value)
        {
            CheckBox check;
            if (consents.TryGetValue(id, out check))
                check.Checked = value;
        }
    }
}
