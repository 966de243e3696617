using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Registration
{
    // The person: name, surname, gender, ZIP code, country.
    public class RegistrationStep2 : RegistrationStep, IRegistrationStep
    {
        public RegistrationStep2(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.registration_step2)
        {
        }

        public bool CheckForm()
        {
            if (String.IsNullOrEmpty(TextOf(Resource.Id.reg_firstname)))
                return Fail(AppResources.Strings.ERR_MISSING_FIRSTNAME);
            if (String.IsNullOrEmpty(TextOf(Resource.Id.reg_lastname)))
                return Fail(AppResources.Strings.ERR_MISSING_LASTNAME);
            if (!FindViewById<RadioButton>(Resource.Id.reg_gender_m).Checked && !FindViewById<RadioButton>(Resource.Id.reg_gender_f).Checked)
                return Fail(AppResources.Strings.ERR_MISSING_GENDER);
            if (String.IsNullOrEmpty(TextOf(Resource.Id.reg_zipcode)))
                return Fail(AppResources.Strings.ERR_MISSING_ZIPCODE);
            if (String.IsNullOrEmpty(TextOf(Resource.Id.reg_country)))
                return Fail(AppResources.Strings.ERR_MISSING_COUNTRY);
            return true;
        }

        public User FillUserData(User user)
        {
            user.FirstName = TextOf(Resource.Id.reg_firstname);
            user.LastName = TextOf(Resource.Id.reg_lastname);
            user.Gender = FindViewById<RadioButton>(Resource.Id.reg_gender_f).Checked ? "F" : "M";
            user.ZipCode = TextOf(Resource.Id.reg_zipcode);
            user.Country = TextOf(Resource.Id.reg_country);
            return user;
        }

        public void SetUser(User user)
        {
            SetText(Resource.Id.reg_firstname, user.FirstName);
            SetText(Resource.Id.reg_lastname, user.LastName);
            FindViewById<RadioButton>(Resource.Id.reg_gender_m).Checked = "M".Equals(user.Gender);
            FindViewById<RadioButton>(Resource.Id.reg_gender_f).Checked = "F".Equals(user.Gender);
            SetText(Resource.Id.reg_zipcode, user.ZipCode);
            SetText(Resource.Id.reg_country, user.Country);
        }
    }
}
