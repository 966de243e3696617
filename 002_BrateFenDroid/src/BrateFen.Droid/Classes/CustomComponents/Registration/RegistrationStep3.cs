/*
 * Holds the person's fields. CheckForm requires a gender, then a non-blank ZIP code, then a
 * country, and FillUserData and SetUser carry them to and from the User as trimmed text and a
 * one-letter gender.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using BrateFen.Models;

namespace BrateFen.Droid.Classes.CustomComponents.Registration
{
    // The person: gender, ZIP code, country.
    public class RegistrationStep3 : RegistrationStep, IRegistrationStep
    {
        public RegistrationStep3(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.registration_step3)
        {
            FindViewById<TextView>(Resource.Id.reg_gender_label).Text = AppResources.Strings.REGISTRATI_SESSO_TEXTBOX_TEXT;
            FindViewById<RadioButton>(Resource.Id.reg_gender_m).Text = AppResources.Strings.MALE;
            FindViewById<RadioButton>(Resource.Id.reg_gender_f).Text = AppResources.Strings.FEMALE;
            SetHint(Resource.Id.reg_zipcode, AppResources.Strings.REGISTRATI_CAP_TEXTBOX_TEXT);
            SetHint(Resource.Id.reg_country, AppResources.Strings.REGISTRATI_PAESE_TEXTBOX_TEXT);
        }

        public bool CheckForm()
        {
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
            // Anything but the female button is written as M, including neither being checked,
            // which CheckForm rejects.
            user.Gender = FindViewById<RadioButton>(Resource.Id.reg_gender_f).Checked ? "F" : "M";
            user.ZipCode = TextOf(Resource.Id.reg_zipcode);
            user.Country = TextOf(Resource.Id.reg_country);
            return user;
        }

        public void SetUser(User user)
        {
            // Each button follows its own exact match, so a gender other than M or F leaves both
            // unchecked and CheckForm will then ask for one.
            FindViewById<RadioButton>(Resource.Id.reg_gender_m).Checked = "M".Equals(user.Gender);
            FindViewById<RadioButton>(Resource.Id.reg_gender_f).Checked = "F".Equals(user.Gender);
            SetText(Resource.Id.reg_zipcode, user.ZipCode);
            SetText(Resource.Id.reg_country, user.Country);
        }
    }
}
