/*
 * Holds the card choices. CheckForm requires a card number only when both joining and having a
 * card are ticked, and FillUserData and SetUser move the ticks and numbers between the views and
 * the User.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Registration
{
    // The ViaMilano card (what ControlUser.RegistrationSecondStep checks): join the programme, with a card one already
    // has (its number) or a new one; the Telepass number.
    public class RegistrationStep2 : RegistrationStep, IRegistrationStep
    {
        public RegistrationStep2(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.registration_step2)
        {
            FindViewById<TextView>(Resource.Id.reg_vmp_title).Text = AppResources.Strings.REGISTRATI_VIAMILANO_TITLE_LABEL_TEXT;
            FindViewById<CheckBox>(Resource.Id.reg_vmp_join).Text = AppResources.Strings.REGISTRATI_VIAMILANO_ADERISCO_CHECKBOX_TEXT;
            FindViewById<CheckBox>(Resource.Id.reg_vmp_has_card).Text = AppResources.Strings.REGISTRATI_CARD_CHECKBOX_SICARD_TEXT;
            SetHint(Resource.Id.reg_vmp_card_number, AppResources.Strings.REGISTRATI_CARD_TEXTBOX_NUMERO_TEXT);
            SetHint(Resource.Id.reg_telepass, AppResources.Strings.REGISTRATI_TELEPASS_TEXTBOX_NUMERO_TEXT);
        }

        public bool CheckForm()
        {
            bool hasCard = FindViewById<CheckBox>(Resource.Id.reg_vmp_has_card).Checked;
            if (FindViewById<CheckBox>(Resource.Id.reg_vmp_join).Checked && hasCard && String.IsNullOrEmpty(TextOf(Resource.Id.reg_vmp_card_number)))
                return Fail(AppResources.Strings.REGISTER_ERROR_FILL_ALL_FIELDS);
            return true;
        }

        public User FillUserData(User user)
        {
            user.CheckVMP = FindViewById<CheckBox>(Resource.Id.reg_vmp_join).Checked;
            // Having a card counts only when joining, so an unticked join clears the card flag in
            // the User even if the second box stays ticked.
            user.switchCardCheck = user.CheckVMP && FindViewById<CheckBox>(Resource.Id.reg_vmp_has_card).Checked;
            // The number is kept only with both ticks; otherwise it is stored as null, dropping
            // anything typed. The Telepass number below is always stored, as an empty string when
            // left blank.
            user.NumeroCardVMP = user.switchCardCheck ? TextOf(Resource.Id.reg_vmp_card_number) : null;
            user.NumeroTelepass = TextOf(Resource.Id.reg_telepass);
            return user;
        }

        public void SetUser(User user)
        {
            FindViewById<CheckBox>(Resource.Id.reg_vmp_join).Checked = user.CheckVMP;
            FindViewById<CheckBox>(Resource.Id.reg_vmp_has_card).Checked = user.switchCardCheck;
            // A null number shows as an empty field.
            SetText(Resource.Id.reg_vmp_card_number, user.NumeroCardVMP);
            SetText(Resource.Id.reg_telepass, user.NumeroTelepass);
        }
    }
}
