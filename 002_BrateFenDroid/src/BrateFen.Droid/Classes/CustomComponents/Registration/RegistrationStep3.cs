using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Registration
{
    // The ViaMilano card: join the programme, with a card one already has (its number) or a new one.
    public class RegistrationStep3 : RegistrationStep, IRegistrationStep
    {
        public RegistrationStep3(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.registration_step3)
        {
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
            user.switchCardCheck = user.CheckVMP && FindViewById<CheckBox>(Resource.Id.reg_vmp_has_card).Checked;
            user.NumeroCardVMP = user.switchCardCheck ? TextOf(Resource.Id.reg_vmp_card_number) : null;
            return user;
        }

        public void SetUser(User user)
        {
            FindViewById<CheckBox>(Resource.Id.reg_vmp_join).Checked = user.CheckVMP;
            FindViewById<CheckBox>(Resource.Id.reg_vmp_has_card).Checked = user.switchCardCheck;
            SetText(Resource.Id.reg_vmp_card_number, user.NumeroCardVMP);
        }
    }
}
