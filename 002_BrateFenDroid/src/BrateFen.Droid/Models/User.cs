/*
 * User profile model serialized with Newtonsoft.Json, where private string constants hold the wire
 * key names and each JsonProperty attribute reuses one, so a key is changed in one place. Id,
 * Token and TokenEshop carry no attribute, so Newtonsoft uses their property names as keys. The
 * consent flags, CheckVMP and switchCardCheck are Booleans, while the phone, Telepass and card
 * numbers are kept as strings, which keeps any leading zeros.
 */
using Newtonsoft.Json;
using System;

namespace BrateFen.Models
{
    public class User
    {
        public int Id { get; set; }
        /// <summary>
        /// Public, unlike the JSON key constants below; nothing in this class reads it.
        /// </summary>
        public const string BUNDLE_NAME = "user_bundle";
        private const string JSON_USERID = "userId";
        private const string JSON_EMAIL = "email";
        private const string JSON_EMAIL_CONFIRM = "verifyEmail";
        private const string JSON_FIRSTNAME = "firstname";
        private const string JSON_LASTNAME = "lastname";
        private const string JSON_COUNTRY = "country";
        private const string JSON_ZIPCODE = "zipcode";
        private const string JSON_GENDER = "gender";

        /// <summary>
        /// Both the password and its confirmation are properties with keys, so a serialized User
        /// carries both values.
        /// </summary>
        private const string JSON_PASSWORD = "password";
        private const string JSON_PASSWORD_CONFIRM = "verifyPassword";

        private const string JSON_IMAGE = "immagine";
        /// <summary>
        /// The consent keys bound to properties are consenso1, consenso2, consenso3 and consenso5,
        /// each tied to the Privacy property with the same digit.
        /// </summary>
        private const string JSON_PRIVACY1 = "consenso1";
        private const string JSON_PRIVACY2 = "consenso2";
        private const string JSON_PRIVACY3 = "consenso3";
        private const string JSON_PRIVACY5 = "consenso5";
        private const string JSON_VMP = "viaMilano";
        private const string JSON_TELEPASS = "telepass";
        /// <summary>
        /// checkCardVMP carries the Boolean switchCardCheck, while cardvmp carries the card number
        /// string in NumeroCardVMP.
        /// </summary>
        private const string JSON_CARD_VMP_BOOL = "checkCardVMP";
        private const string JSON_CARD_VMP = "cardvmp";
        private const string JSON_FACEBOOKID = "facebookId";
        /// <summary>
        /// The key contains a hyphen, which a C# property name cannot, so only the attribute links
        /// it to userType.
        /// </summary>
        private const string JSON_PROFILO = "user-type";
        private const string JSON_PHONE = "phone";


        public string Token { get; set; }
        public string TokenEshop { get; set; }

        /// <summary>
        /// UserID is the string sent under "userId" and is separate from the int Id, which is
        /// serialized under its own name.
        /// </summary>
        [JsonProperty(JSON_USERID)]
        public string UserID { get; set; }

        [JsonProperty(JSON_EMAIL)]
        public string Email { get; set; }

        [JsonProperty(JSON_EMAIL_CONFIRM)]
        public string EmailConfirm { get; set; }

        [JsonProperty(JSON_FIRSTNAME)]
        public string FirstName { get; set; }

        [JsonProperty(JSON_LASTNAME)]
        public string LastName { get; set; }

        [JsonProperty(JSON_COUNTRY)]
        public string Country { get; set; }

        [JsonProperty(JSON_ZIPCODE)]
        public string ZipCode { get; set; }

        [JsonProperty(JSON_GENDER)]
        public string Gender { get; set; }

        [JsonProperty(JSON_PRIVACY1)]
        public Boolean Privacy1 { get; set; }

        [JsonProperty(JSON_PRIVACY2)]
        public Boolean Privacy2 { get; set; }

        [JsonProperty(JSON_PRIVACY3)]
        public Boolean Privacy3 { get; set; }

        [JsonProperty(JSON_PRIVACY5)]
        public Boolean Privacy5 { get; set; }

        [JsonProperty(JSON_PASSWORD)]
        public string Password { get; set; }

        [JsonProperty(JSON_PASSWORD_CONFIRM)]
        public string PwdConfirm { get; set; }


        /// <summary>
        /// The Boolean CheckVMP is written under the key "viaMilano", not under a name matching the
        /// property.
        /// </summary>
        [JsonProperty(JSON_VMP)]
        public Boolean CheckVMP { get; set; }

        [JsonProperty(JSON_TELEPASS)]
        public string NumeroTelepass { get; set; }

        [JsonProperty(JSON_CARD_VMP)]
        public string NumeroCardVMP { get; set; }

        [JsonProperty(JSON_CARD_VMP_BOOL)]
        public Boolean switchCardCheck { get; set; }

        [JsonProperty(JSON_FACEBOOKID)]
        public string FBId { get; set; }

        [JsonProperty(JSON_PROFILO)]
        public string userType { get; set; }


        [JsonProperty(JSON_PHONE)]
        public string phone { get; set; }
    }
}
