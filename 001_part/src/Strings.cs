namespace AppResources {
    using System;
    using System.Reflection;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        /// ResourceManager instance restituito dalla classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    resourceMan = new global::System.Resources.ResourceManager("AppResources.Strings", typeof(Strings).GetTypeInfo().Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Sostituisce la proprietà CurrentUICulture del thread corrente per tutte le
        /// ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string GENERALE_TEXT_ERROR {
            get {
                return ResourceManager.GetString("GENERALE_TEXT_ERROR", resourceCulture);
            }
        }
        
        public static string GENERALE_NO_RESULTS {
            get {
                return ResourceManager.GetString("GENERALE_NO_RESULTS", resourceCulture);
            }
        }
        
        public static string GENERALE_TEXT_SI {
            get {
                return ResourceManager.GetString("GENERALE_TEXT_SI", resourceCulture);
            }
        }
        
        public static string GENERALE_TEXT_NO {
            get {
                return ResourceManager.GetString("GENERALE_TEXT_NO", resourceCulture);
            }
        }
        
        public static string GENERALE_TEXT_OK {
            get {
                return ResourceManager.GetString("GENERALE_TEXT_OK", resourceCulture);
            }
        }
        
        public static string GENERALE_TEXT_CANCEL {
            get {
                return ResourceManager.GetString("GENERALE_TEXT_CANCEL", resourceCulture);
            }
        }
        
        public static string MALE {
            get {
                return ResourceManager.GetString("MALE", resourceCulture);
            }
        }
        
        public static string FEMALE {
            get {
                return ResourceManager.GetString("FEMALE", resourceCulture);
            }
        }
        
        public static string WARNING {
            get {
                return ResourceManager.GetString("WARNING", resourceCulture);
            }
        }
        
        public static string ALERT_LOGIN {
            get {
                return ResourceManager.GetString("ALERT_LOGIN", resourceCulture);
            }
        }
        
        public static string ALERT_LOADING {
            get {
                return ResourceManager.GetString("ALERT_LOADING", resourceCulture);
            }
        }
        
        public static string ALERT_CHECKING_INFO {
            get {
                return ResourceManager.GetString("ALERT_CHECKING_INFO", resourceCulture);
            }
        }
        
        public static string ALERT_REGISTER_ACCOUNT {
            get {
                return ResourceManager.GetString("ALERT_REGISTER_ACCOUNT", resourceCulture);
            }
        }
        
        public static string ERR_CONNECTIVITY {
            get {
                return ResourceManager.GetString("ERR_CONNECTIVITY", resourceCulture);
            }
        }
        
        public static string ERR_GENERIC {
            get {
                return ResourceManager.GetString("ERR_GENERIC", resourceCulture);
            }
        }
        
        public static string ERR_CLIENT {
            get {
                return ResourceManager.GetString("ERR_CLIENT", resourceCulture);
            }
        }
        
        public static string ERR_3XX {
            get {
                return ResourceManager.GetString("ERR_3XX", resourceCulture);
            }
        }
        
        public static string ERR_4XX {
            get {
                return ResourceManager.GetString("ERR_4XX", resourceCulture);
            }
        }
        
        public static string ERR_5XX {
            get {
                return ResourceManager.GetString("ERR_5XX", resourceCulture);
            }
        }
        
        public static string ERR_USER_MISSING {
            get {
                return ResourceManager.GetString("ERR_USER_MISSING", resourceCulture);
            }
        }
        
        public static string ERR_PASSWORD_MISSING {
            get {
                return ResourceManager.GetString("ERR_PASSWORD_MISSING", resourceCulture);
            }
        }
        
        public static string ERR_USER_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERR_USER_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ERR_USER_BLOCKED {
            get {
                return ResourceManager.GetString("ERR_USER_BLOCKED", resourceCulture);
            }
        }
        
        public static string ERR_USER_NOT_ACTIVE {
            get {
                return ResourceManager.GetString("ERR_USER_NOT_ACTIVE", resourceCulture);
            }
        }
        
        public static string ERR_WRONG_PASSWORD {
            get {
                return ResourceManager.GetString("ERR_WRONG_PASSWORD", resourceCulture);
            }
        }
        
        public static string ERR_MISSING_FIRSTNAME {
            get {
                return ResourceManager.GetString("ERR_MISSING_FIRSTNAME", resourceCulture);
            }
        }
        
        public static string ERR_MISSING_LASTNAME {
            get {
                return ResourceManager.GetString("ERR_MISSING_LASTNAME", resourceCulture);
            }
        }
        
        public static string ERR_MISSING_GENDER {
            get {
                return ResourceManager.GetString("ERR_MISSING_GENDER", resourceCulture);
            }
        }
        
        public static string ERR_MISSING_ZIPCODE {
            get {
                return ResourceManager.GetString("ERR_MISSING_ZIPCODE", resourceCulture);
            }
        }
        
        public static string ERR_MISSING_COUNTRY {
            get {
                return ResourceManager.GetString("ERR_MISSING_COUNTRY", resourceCulture);
            }
        }
        
        public static string ERR_MISSING_EMAIL {
            get {
                return ResourceManager.GetString("ERR_MISSING_EMAIL", resourceCulture);
            }
        }
        
        public static string ERR_EMAIL_NOT_VALID {
            get {
                return ResourceManager.GetString("ERR_EMAIL_NOT_VALID", resourceCulture);
            }
        }
        
        public static string ERR_MISSING_VERIFY_EMAIL {
            get {
                return ResourceManager.GetString("ERR_MISSING_VERIFY_EMAIL", resourceCulture);
            }
        }
        
        public static string ERR_VERIFY_EMAIL_NOT_VALID {
            get {
                return ResourceManager.GetString("ERR_VERIFY_EMAIL_NOT_VALID", resourceCulture);
            }
        }
        
        public static string ERR_EMAIL_VERIFYEMAIL_NOT_MATCH {
            get {
                return ResourceManager.GetString("ERR_EMAIL_VERIFYEMAIL_NOT_MATCH", resourceCulture);
            }
        }
        
        public static string ERR_MISSING_TELEPASS {
            get {
                return ResourceManager.GetString("ERR_MISSING_TELEPASS", resourceCulture);
            }
        }
        
        public static string ERR_TELEPASS_NOT_VALID {
            get {
                return ResourceManager.GetString("ERR_TELEPASS_NOT_VALID", resourceCulture);
            }
        }
        
        public static string ERR_CARDVMP {
            get {
                return ResourceManager.GetString("ERR_CARDVMP", resourceCulture);
            }
        }
        
        public static string ERR_USER_REGISTERED {
            get {
                return ResourceManager.GetString("ERR_USER_REGISTERED", resourceCulture);
            }
        }
        
        public static string ERR_PSW_VERIFYPSW_NOT_MATCH {
            get {
                return ResourceManager.GetString("ERR_PSW_VERIFYPSW_NOT_MATCH", resourceCulture);
            }
        }
        
        public static string ERR_MISSING_USERFACEBOOK {
            get {
                return ResourceManager.GetString("ERR_MISSING_USERFACEBOOK", resourceCulture);
            }
        }
        
        public static string ERR_MISSING_FACEBOOKID {
            get {
                return ResourceManager.GetString("ERR_MISSING_FACEBOOKID", resourceCulture);
            }
        }
        
        public static string ERR_FACEBOOKID_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERR_FACEBOOKID_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string ERR_USER_NOT_FOUND_FB {
            get {
                return ResourceManager.GetString("ERR_USER_NOT_FOUND_FB", resourceCulture);
            }
        }
        
        
        public static string ERR_FLIGHTS {
            get {
                return ResourceManager.GetString("ERR_FLIGHTS", resourceCulture);
            }
        }
        
        public static string ERR_NO_AIRLINES_FOUND {
            get {
                return ResourceManager.GetString("ERR_NO_AIRLINES_FOUND", resourceCulture);
            }
        }
        
        public static string ERR_CONSENTS {
            get {
                return ResourceManager.GetString("ERR_CONSENTS", resourceCulture);
            }
        }
        
        public static string ERR_COUNTRIES {
            get {
                return ResourceManager.GetString("ERR_COUNTRIES", resourceCulture);
            }
        }
        
        public static string ERR_REQUEST {
            get {
                return ResourceManager.GetString("ERR_REQUEST", resourceCulture);
            }
        }
        
        public static string ERR_VMP_STATUS_CARD {
            get {
                return ResourceManager.GetString("ERR_VMP_STATUS_CARD", resourceCulture);
            }
        }
        
        public static string ERR_CONSENTS_NOT_CHECKED {
            get {
                return ResourceManager.GetString("ERR_CONSENTS_NOT_CHECKED", resourceCulture);
            }
        }
        
        public static string ERR_VMP_CARD_EMPTY {
            get {
                return ResourceManager.GetString("ERR_VMP_CARD_EMPTY", resourceCulture);
            }
        }
        
        public static string INTRO_MESSAGE {
            get {
                return ResourceManager.GetString("INTRO_MESSAGE", resourceCulture);
            }
        }
        
        public static string INTRO_MALPENSA_AIRPORT {
            get {
                return ResourceManager.GetString("INTRO_MALPENSA_AIRPORT", resourceCulture);
            }
        }
        
        public static string INTRO_LINATE_AIRPORT {
            get {
                return ResourceManager.GetString("INTRO_LINATE_AIRPORT", resourceCulture);
            }
        }
        
        
        public static string LOGIN_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_TITLE_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_TITLE_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_SKIP_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_SKIP_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_SKIP_BUTTON_TEXT_NEW {
            get {
                return ResourceManager.GetString("LOGIN_SKIP_BUTTON_TEXT_NEW", resourceCulture);
            }
        }
        
        public static string LOGIN_OR_LABEL_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_OR_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_BACK_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_BACK_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_SKIPCHIUDI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_SKIPCHIUDI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_SKIP_CHECKBOX_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_SKIP_CHECKBOX_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_EMAIL_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_EMAIL_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_PASSWORD_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_PASSWORD_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_LOST_PASSWORD_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_LOST_PASSWORD_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_ACCEDI_TITLE_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_ACCEDI_TITLE_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_ACCEDI_TITLE_TEXT_TUTORIAL {
            get {
                return ResourceManager.GetString("LOGIN_ACCEDI_TITLE_TEXT_TUTORIAL", resourceCulture);
            }
        }
        
        public static string LOGIN_ACCEDI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_ACCEDI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_REGISTRATI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_REGISTRATI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_ACCEDICONFACEBOOK_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_ACCEDICONFACEBOOK_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_GUEST_MODAL_TITLE {
            get {
                return ResourceManager.GetString("LOGIN_GUEST_MODAL_TITLE", resourceCulture);
            }
        }
        
        public static string LOGIN_GUEST_MODAL_MESSAGE {
            get {
                return ResourceManager.GetString("LOGIN_GUEST_MODAL_MESSAGE", resourceCulture);
            }
        }
        
        public static string LOGIN_GUEST_MODAL_MESSAGE2 {
            get {
                return ResourceManager.GetString("LOGIN_GUEST_MODAL_MESSAGE2", resourceCulture);
            }
        }
        
        public static string LOGIN_GUEST_MODAL_BUTTONLOGIN_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_GUEST_MODAL_BUTTONLOGIN_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_GUEST_MODAL_BUTTONREGISTRATI_TEXT {
            get {
                return ResourceManager.GetString("LOGIN_GUEST_MODAL_BUTTONREGISTRATI_TEXT", resourceCulture);
            }
        }
        
        public static string LOGIN_ERROR_FILL_ALL_FIELDS {
            get {
                return ResourceManager.GetString("LOGIN_ERROR_FILL_ALL_FIELDS", resourceCulture);
            }
        }
        
        public static string LOGIN_ERROR_MAIL_NOT_VALID {
            get {
                return ResourceManager.GetString("LOGIN_ERROR_MAIL_NOT_VALID", resourceCulture);
            }
        }
        
        public static string LOGIN_ERROR_PASSWORD_NOT_VALID {
            get {
                return ResourceManager.GetString("LOGIN_ERROR_PASSWORD_NOT_VALID", resourceCulture);
            }
        }
        
        public static string LOGIN_ERROR_FACEBOOKID_MISS {
            get {
                return ResourceManager.GetString("LOGIN_ERROR_FACEBOOKID_MISS", resourceCulture);
            }
        }
        
        public static string REGISTRATI_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_NOME_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_NOME_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_COGNOME_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_COGNOME_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_SESSO_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_SESSO_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_CAP_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_CAP_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_RESIDENZA_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_RESIDENZA_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PAESE_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PAESE_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_EMAIL_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_EMAIL_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_CONFERMAEMAIL_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_CONFERMAEMAIL_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PASSWORD_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PASSWORD_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_CONFERMAPASSWORD_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_CONFERMAPASSWORD_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PROCEDI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PROCEDI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_INDIETRO_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_INDIETRO_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_VIAMILANO_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_VIAMILANO_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTER_ERROR_FILL_ALL_FIELDS {
            get {
                return ResourceManager.GetString("REGISTER_ERROR_FILL_ALL_FIELDS", resourceCulture);
            }
        }
        
        public static string REGISTER_ERROR_CHECK_MAIL_OR_PASS {
            get {
                return ResourceManager.GetString("REGISTER_ERROR_CHECK_MAIL_OR_PASS", resourceCulture);
            }
        }
        
        public static string REGISTER_ERROR_MAIL_NOT_VALID {
            get {
                return ResourceManager.GetString("REGISTER_ERROR_MAIL_NOT_VALID", resourceCulture);
            }
        }
        
        public static string REGISTER_ERROR_PASSWORD_NOT_VALID {
            get {
                return ResourceManager.GetString("REGISTER_ERROR_PASSWORD_NOT_VALID", resourceCulture);
            }
        }
        
        public static string REGISTER_ERROR_TRY_AGAIN {
            get {
                return ResourceManager.GetString("REGISTER_ERROR_TRY_AGAIN", resourceCulture);
            }
        }
        
        public static string REGISTER_CHECK_MAIL {
            get {
                return ResourceManager.GetString("REGISTER_CHECK_MAIL", resourceCulture);
            }
        }
        
        public static string REGISTER_COMPLETE_REGISTRATION {
            get {
                return ResourceManager.GetString("REGISTER_COMPLETE_REGISTRATION", resourceCulture);
            }
        }
        
        public static string REGISTER_ERROR_PRIVACY {
            get {
                return ResourceManager.GetString("REGISTER_ERROR_PRIVACY", resourceCulture);
            }
        }
        
        public static string REGISTER_ERROR_ZIP_CODE {
            get {
                return ResourceManager.GetString("REGISTER_ERROR_ZIP_CODE", resourceCulture);
            }
        }
        
        public static string REGISTRATI_VIAMILANO_DESCRIPTION_LABEL_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_VIAMILANO_DESCRIPTION_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_VIAMILANO_ADERISCO_CHECKBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_VIAMILANO_ADERISCO_CHECKBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_SCEGLIPROFILO_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_SCEGLIPROFILO_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_SCEGLIPROFILO_DESCRIPTION_LABEL_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_SCEGLIPROFILO_DESCRIPTION_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_SCEGLIPROFILO_ANSIOSO_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_SCEGLIPROFILO_ANSIOSO_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_SCEGLIPROFILO_TRANQUILLO_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_SCEGLIPROFILO_TRANQUILLO_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_SCEGLIPROFILO_ESPERTO_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_SCEGLIPROFILO_ESPERTO_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PRIVACY_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PRIVACY_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PRIVACY_DESCRIPTION_CHECKBOX1_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PRIVACY_DESCRIPTION_CHECKBOX1_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PRIVACY_DESCRIPTION_LABEL1_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PRIVACY_DESCRIPTION_LABEL1_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PRIVACY_DESCRIPTION_LABEL2_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PRIVACY_DESCRIPTION_LABEL2_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_BENVENUTO_MODAL_TITLE_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_BENVENUTO_MODAL_TITLE_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_BENVENUTO_MODAL_DESCRIPTION_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_BENVENUTO_MODAL_DESCRIPTION_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_BENVENUTO_MODAL_BUTTONHOMEPAGE_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_BENVENUTO_MODAL_BUTTONHOMEPAGE_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_BENVENUTO_MODAL_BUTTONPAGINAPERSONALE_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_BENVENUTO_MODAL_BUTTONPAGINAPERSONALE_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_TELEPASS_TITLE_LABEL_TEXT1 {
            get {
                return ResourceManager.GetString("REGISTRATI_TELEPASS_TITLE_LABEL_TEXT1", resourceCulture);
            }
        }
        
        public static string REGISTRATI_TELEPASS_TEXTBOX_NUMERO_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_TELEPASS_TEXTBOX_NUMERO_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_TELEPASS_CHECKBOX_NOCARD_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_TELEPASS_CHECKBOX_NOCARD_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_CARD_CHECKBOX_SICARD_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_CARD_CHECKBOX_SICARD_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_CARD_TEXTBOX_NUMERO_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_CARD_TEXTBOX_NUMERO_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_VIAMILANO_PRIVACY_CHECKBOX_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_VIAMILANO_PRIVACY_CHECKBOX_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PROFILO_TITLE {
            get {
                return ResourceManager.GetString("REGISTRATI_PROFILO_TITLE", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PROFILO_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PROFILO_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PROFILO_HAPPY_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PROFILO_HAPPY_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PROFILO_NORMAL_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PROFILO_NORMAL_TEXT", resourceCulture);
            }
        }
        
        public static string REGISTRATI_PROFILO_NERVOUS_TEXT {
            get {
                return ResourceManager.GetString("REGISTRATI_PROFILO_NERVOUS_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_HOMEPAGE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_HOMEPAGE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_PERSONALPAGE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_PERSONALPAGE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_BACK_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_BACK_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_BENVENUTO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_BENVENUTO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_ITUOIVOLI_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_ITUOIVOLI_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_ITUOIVOLIATTIVI_SINGOLARE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_ITUOIVOLIATTIVI_SINGOLARE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_ITUOIVOLIATTIVI_PLURALE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_ITUOIVOLIATTIVI_PLURALE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_MIGLIA_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_MIGLIA_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_CAMBIAAVATAR_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_CAMBIAAVATAR_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_DATIPERSONALI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_DATIPERSONALI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_ITUOIACQUISTI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_ITUOIACQUISTI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_PUNTIVIAMILANO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_PUNTIVIAMILANO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_TESSERAVIRTUALE_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_TESSERAVIRTUALE_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_PROGRAMNOTESSERA_MODAL_TITLE {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_PROGRAMNOTESSERA_MODAL_TITLE", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_PROGRAMNOTESSERA_MODAL_DESCRIPTION {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_PROGRAMNOTESSERA_MODAL_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_PROGRAMNOTESSERA_ADERISCI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_PROGRAMNOTESSERA_ADERISCI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_PROGRAMNOTESSERA_SCOPRI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_PROGRAMNOTESSERA_SCOPRI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_ASSOCIACARD_MODAL_TITLE {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_ASSOCIACARD_MODAL_TITLE", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_ASSOCIACARD_MODAL_DESCRIPTION {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_ASSOCIACARD_MODAL_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_ASSOCIACARD_NUMEROCARD_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_ASSOCIACARD_NUMEROCARD_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_ASSOCIACARD_ASSOCIA_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_ASSOCIACARD_ASSOCIA_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_DATI_NUOVAPOSIZIONE_IDENTIFICATIVO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_DATI_NUOVAPOSIZIONE_IDENTIFICATIVO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_DATI_NUOVAPOSIZIONE_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_DATI_NUOVAPOSIZIONE_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_DATI_POSIZIONISALVATE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_DATI_POSIZIONISALVATE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_DATI_ADDPOSIZIONE_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_DATI_ADDPOSIZIONE_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_TESSERA_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_TESSERA_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_TESSERA_DESCRIPTION_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_TESSERA_DESCRIPTION_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PAGINAPERSONALE_TESSERA_PUNTI_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PAGINAPERSONALE_TESSERA_PUNTI_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string MENU_FLIGHTS {
            get {
                return ResourceManager.GetString("MENU_FLIGHTS", resourceCulture);
            }
        }
        
        public static string MENU_DIRECTIONS {
            get {
                return ResourceManager.GetString("MENU_DIRECTIONS", resourceCulture);
            }
        }
        
        public static string MENU_SHOPPING {
            get {
                return ResourceManager.GetString("MENU_SHOPPING", resourceCulture);
            }
        }
        
        public static string MENU_MAP {
            get {
                return ResourceManager.GetString("MENU_MAP", resourceCulture);
            }
        }
        
        public static string MENU_CONTACTS {
            get {
                return ResourceManager.GetString("MENU_CONTACTS", resourceCulture);
            }
        }
        
        public static string MENU_AIRPORT {
            get {
                return ResourceManager.GetString("MENU_AIRPORT", resourceCulture);
            }
        }
        
        public static string MENU_PARKING {
            get {
                return ResourceManager.GetString("MENU_PARKING", resourceCulture);
            }
        }
        
        public static string MENU_ESHOP {
            get {
                return ResourceManager.GetString("MENU_ESHOP", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_BANNER_HIDE_BUTTON {
            get {
                return ResourceManager.GetString("HOMEPAGE_BANNER_HIDE_BUTTON", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_BANNER_STOP_BUTTON {
            get {
                return ResourceManager.GetString("HOMEPAGE_BANNER_STOP_BUTTON", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_BANNER_ROUTE_BUTTON {
            get {
                return ResourceManager.GetString("HOMEPAGE_BANNER_ROUTE_BUTTON", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_BANNER_FLOOR_TITLE {
            get {
                return ResourceManager.GetString("HOMEPAGE_BANNER_FLOOR_TITLE", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_BANNER_FLOOR_LABEL {
            get {
                return ResourceManager.GetString("HOMEPAGE_BANNER_FLOOR_LABEL", resourceCulture);
            }
        }
        
        public static string WHERE {
            get {
                return ResourceManager.GetString("WHERE", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_BANNER_FLIGHT_TITLE {
            get {
                return ResourceManager.GetString("HOMEPAGE_BANNER_FLIGHT_TITLE", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_CERCAVOLO_TEXTBOX_TEXT {
            get {
                return ResourceManager.GetString("HOMEPAGE_CERCAVOLO_TEXTBOX_TEXT", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_MENU_FLIGHTS {
            get {
                return ResourceManager.GetString("HOMEPAGE_MENU_FLIGHTS", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_MENU_SHOPANDFOOD {
            get {
                return ResourceManager.GetString("HOMEPAGE_MENU_SHOPANDFOOD", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_MENU_MAP {
            get {
                return ResourceManager.GetString("HOMEPAGE_MENU_MAP", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_MENU_CONTACTS {
            get {
                return ResourceManager.GetString("HOMEPAGE_MENU_CONTACTS", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_MENU_AIRPORT {
            get {
                return ResourceManager.GetString("HOMEPAGE_MENU_AIRPORT", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_MENU_PARKING {
            get {
                return ResourceManager.GetString("HOMEPAGE_MENU_PARKING", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_MENU_ESHOP {
            get {
                return ResourceManager.GetString("HOMEPAGE_MENU_ESHOP", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_MENU_TRASPORT {
            get {
                return ResourceManager.GetString("HOMEPAGE_MENU_TRASPORT", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_SELECTED_AIRPORT_TITLE {
            get {
                return ResourceManager.GetString("HOMEPAGE_SELECTED_AIRPORT_TITLE", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_SELECTED_AIRPORT_DESCRIPTION {
            get {
                return ResourceManager.GetString("HOMEPAGE_SELECTED_AIRPORT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_MALPENSA_TIME {
            get {
                return ResourceManager.GetString("HOMEPAGE_MALPENSA_TIME", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_LINATE_TIME {
            get {
                return ResourceManager.GetString("HOMEPAGE_LINATE_TIME", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_MENU_BACK {
            get {
                return ResourceManager.GetString("HOMEPAGE_MENU_BACK", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_NO_MENU {
            get {
                return ResourceManager.GetString("HOMEPAGE_NO_MENU", resourceCulture);
            }
        }
        
        public static string HOMEPAGE_BACK_PRESS {
            get {
                return ResourceManager.GetString("HOMEPAGE_BACK_PRESS", resourceCulture);
            }
        }
        
        public static string SEARCHFLIGHT_NO_FLIGHT_FOUND {
            get {
                return ResourceManager.GetString("SEARCHFLIGHT_NO_FLIGHT_FOUND", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_MISSING_AIRPORT_CODE {
            get {
                return ResourceManager.GetString("RICERCAVOLO_MISSING_AIRPORT_CODE", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_MISSING_FLIGHT_CODE {
            get {
                return ResourceManager.GetString("RICERCAVOLO_MISSING_FLIGHT_CODE", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_ADVANCEDSEARCH_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_ADVANCEDSEARCH_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_BARCODESCAN_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_BARCODESCAN_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_ARRIVI_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_ARRIVI_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_PARTENZE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_PARTENZE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_DATAODIERNA_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_DATAODIERNA_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_TIPOAEREO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_TIPOAEREO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_ORARIOPARTENZA_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_ORARIOPARTENZA_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_DURATAVOLO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_DURATAVOLO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_CHECKIN_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_CHECKIN_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_GATE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_GATE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_ENTROLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_ENTROLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_DISPONIBILE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_DISPONIBILE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_DISPONIBILEMINUTI_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_DISPONIBILEMINUTI_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_PERSONALFLYER_CHECKBOX_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_PERSONALFLYER_CHECKBOX_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_PERSONALFLYER_DESCRIPTION_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_PERSONALFLYER_DESCRIPTION_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_SERVIZISEA_MODAL_DESCRIPTION_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_SERVIZISEA_MODAL_DESCRIPTION_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_SERVIZISEA_MODAL_PARCHEGGIO_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_SERVIZISEA_MODAL_PARCHEGGIO_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_SERVIZISEA_MODAL_AVVOLGIBAGAGLIO_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_SERVIZISEA_MODAL_AVVOLGIBAGAGLIO_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_SERVIZISEA_MODAL_FASTTRACK_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_SERVIZISEA_MODAL_FASTTRACK_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_SERVIZISEA_MODAL_VIPLOUNGE_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_SERVIZISEA_MODAL_VIPLOUNGE_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_SERVIZISEA_MODAL_TORNAELENCO_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_SERVIZISEA_MODAL_TORNAELENCO_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_SERVIZISEA_MODAL_NOLOGGEDIN_DESCRIPTION_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_SERVIZISEA_MODAL_NOLOGGEDIN_DESCRIPTION_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_SERVIZISEA_MODAL_NOLOGGEDIN_LOGIN_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_SERVIZISEA_MODAL_NOLOGGEDIN_LOGIN_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_SERVIZISEA_MODAL_NOLOGGEDIN_REGISTRATI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_SERVIZISEA_MODAL_NOLOGGEDIN_REGISTRATI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_STATUS_INORARIO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_STATUS_INORARIO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_STATUS_INRITARDO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_STATUS_INRITARDO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_STATUS_IMBARCO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_STATUS_IMBARCO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_STATUS_INAVVICINAMENTO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("RICERCAVOLO_STATUS_INAVVICINAMENTO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string ADVANCEDSEARCH_AIRLINES_LABEL {
            get {
                return ResourceManager.GetString("ADVANCEDSEARCH_AIRLINES_LABEL", resourceCulture);
            }
        }
        
        public static string ADVANCEDSEARCH_FLIGHTNUM_LABEL {
            get {
                return ResourceManager.GetString("ADVANCEDSEARCH_FLIGHTNUM_LABEL", resourceCulture);
            }
        }
        
        public static string ADVANCEDSEARCH_CITY_LABEL {
            get {
                return ResourceManager.GetString("ADVANCEDSEARCH_CITY_LABEL", resourceCulture);
            }
        }
        
        public static string ADVANCEDSEARCH_SUBMIT_LABEL {
            get {
                return ResourceManager.GetString("ADVANCEDSEARCH_SUBMIT_LABEL", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_MISSING_FLIGHT_ID {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_MISSING_FLIGHT_ID", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_ERROR {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_ERROR", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_CHECKIN_UNTIL {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_CHECKIN_UNTIL", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_TERMINAL {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_TERMINAL", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_CHECKIN {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_CHECKIN", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_BAGGAGE_CLAIM {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_BAGGAGE_CLAIM", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_GATE {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_GATE", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_DEP_ESTIMATED {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_DEP_ESTIMATED", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_ARR_ESTIMATED {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_ARR_ESTIMATED", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_PARTENZAPREVISTA_LABEL_TEXT {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_PARTENZAPREVISTA_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_DA_LABEL_TEXT {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_DA_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_A_LABEL_TEXT {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_A_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_STARTTRACKING_LABEL_TEXT {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_STARTTRACKING_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_STOPTRACKING_LABEL_TEXT {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_STOPTRACKING_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string FLIGHTTRACKING_ALERT_TITLE_LABEL {
            get {
                return ResourceManager.GetString("FLIGHTTRACKING_ALERT_TITLE_LABEL", resourceCulture);
            }
        }
        
        public static string FLIGHTTRACKING_ALERT_DESCRIPTION_NOLOGGEDIN_LABEL {
            get {
                return ResourceManager.GetString("FLIGHTTRACKING_ALERT_DESCRIPTION_NOLOGGEDIN_LABEL", resourceCulture);
            }
        }
        
        public static string FLIGHTTRACKING_ALERT_DESCRIPTION_LOGGEDIN_LABEL {
            get {
                return ResourceManager.GetString("FLIGHTTRACKING_ALERT_DESCRIPTION_LOGGEDIN_LABEL", resourceCulture);
            }
        }
        
        public static string FLIGHTTRACKING_ALERT_BTNTITLE_NOLOGGEDIN {
            get {
                return ResourceManager.GetString("FLIGHTTRACKING_ALERT_BTNTITLE_NOLOGGEDIN", resourceCulture);
            }
        }
        
        public static string FLIGHTTRACKING_ALERT_BTNTITLE_LOGGEDIN {
            get {
                return ResourceManager.GetString("FLIGHTTRACKING_ALERT_BTNTITLE_LOGGEDIN", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_PERSONAL_TAB_NAVI {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_PERSONAL_TAB_NAVI", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_PERSONAL_TAB_NAVI_BTN {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_PERSONAL_TAB_NAVI_BTN", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_PERSONAL_TAB_PF_TXT {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_PERSONAL_TAB_PF_TXT", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_PERSONAL_TAB_PF_BTN {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_PERSONAL_TAB_PF_BTN", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_PERSONAL_TAB_DELAY {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_PERSONAL_TAB_DELAY", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_BENVENUTO_MODAL_WELCOME_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_BENVENUTO_MODAL_WELCOME_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_BENVENUTO_MODAL_WELCOME_DESC_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_BENVENUTO_MODAL_WELCOME_DESC_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_BENVENUTO_MODAL_WELCOME_DECOLLIAMO_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_BENVENUTO_MODAL_WELCOME_DECOLLIAMO_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_APRI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_APRI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_CHIUDI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_CHIUDI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_SALVA_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_SALVA_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_INDIETRO_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_INDIETRO_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_SALTA_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_SALTA_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_IMPOSTAZIONI_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_IMPOSTAZIONI_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_NOTIFICHE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_NOTIFICHE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_CHECKIN_DESC_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_CHECKIN_DESC_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_CHECKIN_ONLINE_CHECKBOX_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_CHECKIN_ONLINE_CHECKBOX_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_CHECKIN_INAEROPORTO_CHECKBOX_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_CHECKIN_INAEROPORTO_CHECKBOX_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_COMEARRIVARE_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_COMEARRIVARE_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_COMEARRIVARE_DESC_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_COMEARRIVARE_DESC_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_LATUAPOSIZIONE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_LATUAPOSIZIONE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_LATUAPOSIZIONE_NEW_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_LATUAPOSIZIONE_NEW_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_RAGGIUNGO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_RAGGIUNGO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_DETTAGLIO_RAGGIUNGO_SELECT_DROPDOWN_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_DETTAGLIO_RAGGIUNGO_SELECT_DROPDOWN_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_UTILITY_DESC2_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_UTILITY_DESC2_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_SVEGLIA_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_SVEGLIA_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CALENDARIO_DESC_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CALENDARIO_DESC_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_PRODOTTI_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_PRODOTTI_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_PRODOTTI_ACQUISTA_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_PRODOTTI_ACQUISTA_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_PARCHEGGIO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_PARCHEGGIO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_FASTTRACK_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_FASTTRACK_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_VIPLOUNGE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_VIPLOUNGE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_AVVOLGIBAGAGLI_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_AVVOLGIBAGAGLI_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_NOTE_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_NOTE_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_NOTE_DESC_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_NOTE_DESC_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_SALVAVOLO_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_SALVAVOLO_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_SALVATO_MODAL_HOME_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_SALVATO_MODAL_HOME_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_SALVATO_MODAL_ITUOIVOLI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_SALVATO_MODAL_ITUOIVOLI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_SALVATO_MODAL_ITUOIACQUISTI_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_SALVATO_MODAL_ITUOIACQUISTI_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP1_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP1_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP1_CHECKIN_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP1_CHECKIN_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP1_CHECKIN_ONLINE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP1_CHECKIN_ONLINE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP1_CHECKIN_AIRPORT_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP1_CHECKIN_AIRPORT_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP1_BAGGAGE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP1_BAGGAGE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP1_BAGGAGE_YES_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP1_BAGGAGE_YES_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP1_BAGGAGE_NO_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP1_BAGGAGE_NO_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_SAVE_AND_CONTINUE_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_SAVE_AND_CONTINUE_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_BACK_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_BACK_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_HOWTOGET_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_HOWTOGET_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_INSERT_POSITION_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_INSERT_POSITION_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_NEWPOSITION_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_NEWPOSITION_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_TITLE_NEW_POSITION_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_TITLE_NEW_POSITION_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_ENTERPOSITION_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_ENTERPOSITION_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_INSERT_STATION_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_INSERT_STATION_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_MXPEXP_TIMETABLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_MXPEXP_TIMETABLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_MXPEXP_DURATION_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_MXPEXP_DURATION_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_MXPEXP_MXPAIRPORT_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_MXPEXP_MXPAIRPORT_LABEL", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_BUS_DEPARTURE_POINT_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_BUS_DEPARTURE_POINT_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP2_BUS_TIMETABLE_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP2_BUS_TIMETABLE_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_TAXI_DEPARTUREPOINT_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_TAXI_DEPARTUREPOINT_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_TAXI_FARES_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_TAXI_FARES_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_TAXI_CALL_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_TAXI_CALL_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_PUB_TRANSPORT_INSERT_POSITION_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_PUB_TRANSPORT_INSERT_POSITION_LABEL", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_PUB_TRANSPORT_INSERT_POSITION_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_PUB_TRANSPORT_INSERT_POSITION_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_PUB_TRANSPORT_PATHS_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_PUB_TRANSPORT_PATHS_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_MEZZO_COMEARRIVARE_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_MEZZO_COMEARRIVARE_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_MEZZO_COMEARRIVARE_DESC_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_MEZZO_COMEARRIVARE_DESC_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_MEZZO_PERCORSO_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_MEZZO_PERCORSO_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_MEZZO_WEBCAM_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_MEZZO_WEBCAM_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_MEZZO_AVVIANAVIGATORE_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_MEZZO_AVVIANAVIGATORE_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_MEZZO_STATOMETRO_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_MEZZO_STATOMETRO_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_TARIFFE_TITLE1_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_TARIFFE_TITLE1_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_TARIFFE_TITLE2_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_TARIFFE_TITLE2_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CAR_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CAR_LABEL", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_MXPEXP_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_MXPEXP_LABEL", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_BUS_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_BUS_LABEL", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_TAXI_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_TAXI_LABEL", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_PUB_TRANSPORT_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_PUB_TRANSPORT_LABEL", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_PERCORRENZA_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_PERCORRENZA_LABEL", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_ERROR_MXP_EXP {
            get {
                return ResourceManager.GetString("PERSONALFLYER_ERROR_MXP_EXP", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP3_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP3_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP3_MESSAGE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP3_MESSAGE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP3_ESTIMATED_TIME_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP3_ESTIMATED_TIME_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP3_ESTIMATED_TIME_CURRENT_CONDITIONS_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP3_ESTIMATED_TIME_CURRENT_CONDITIONS_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_STEP3_ALARMCLOCK_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_STEP3_ALARMCLOCK_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_STEP3_ALARMCLOCK_SUBTITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_STEP3_ALARMCLOCK_SUBTITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_STEP3_CALENDAR_TITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_STEP3_CALENDAR_TITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_STEP3_CALENDAR_SUBTITLE_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_STEP3_CALENDAR_SUBTITLE_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_STEP3_SET_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_STEP3_SET_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_STEP3_SAVEANDCLOSE_BUTTON_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_STEP3_SAVEANDCLOSE_BUTTON_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_CONFIGURATION_STEP3_ESTIMATED_TIME_PART2_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_CONFIGURATION_STEP3_ESTIMATED_TIME_PART2_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_FINALSTEP_LABEL_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_FINALSTEP_LABEL_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_FINALSTEP_MSG_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_FINALSTEP_MSG_TEXT", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_FINALSTEP_ESHOPMSG_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_FINALSTEP_ESHOPMSG_TEXT", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_PERSONAL_TAB_CHECKIN {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_PERSONAL_TAB_CHECKIN", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_RECAP_ESTIMATED_LEAVING_TIME {
            get {
                return ResourceManager.GetString("PERSONALFLYER_RECAP_ESTIMATED_LEAVING_TIME", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_RECAP_CHECKIN_AIRPORT_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_RECAP_CHECKIN_AIRPORT_LABEL", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_RECAP_BAGGAGE_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_RECAP_BAGGAGE_LABEL", resourceCulture);
            }
        }
        
        public static string WEBVIEW_LOADING_ERROR {
            get {
                return ResourceManager.GetString("WEBVIEW_LOADING_ERROR", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_ADVANCEDSEARCH_LABEL_TITLE {
            get {
                return ResourceManager.GetString("RICERCAVOLO_ADVANCEDSEARCH_LABEL_TITLE", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_ADVANCEDSEARCH_PARTENZE_TITLE {
            get {
                return ResourceManager.GetString("RICERCAVOLO_ADVANCEDSEARCH_PARTENZE_TITLE", resourceCulture);
            }
        }
        
        public static string RICERCAVOLO_ADVANCEDSEARCH_ARRIVI_TITLE {
            get {
                return ResourceManager.GetString("RICERCAVOLO_ADVANCEDSEARCH_ARRIVI_TITLE", resourceCulture);
            }
        }
        
        public static string SETTINGS {
            get {
                return ResourceManager.GetString("SETTINGS", resourceCulture);
            }
        }
        
        public static string PROFILE_PICTURE_SELECTIMAGE {
            get {
                return ResourceManager.GetString("PROFILE_PICTURE_SELECTIMAGE", resourceCulture);
            }
        }
        
        public static string PROFILE_PICTURE_CAMERANOTAVAILABLE {
            get {
                return ResourceManager.GetString("PROFILE_PICTURE_CAMERANOTAVAILABLE", resourceCulture);
            }
        }
        
        public static string PROFILE_PICTURE_FROMCAMERA {
            get {
                return ResourceManager.GetString("PROFILE_PICTURE_FROMCAMERA", resourceCulture);
            }
        }
        
        public static string PROFILE_PICTURE_FROMLIBRARY {
            get {
                return ResourceManager.GetString("PROFILE_PICTURE_FROMLIBRARY", resourceCulture);
            }
        }
        
        public static string LOGOUT {
            get {
                return ResourceManager.GetString("LOGOUT", resourceCulture);
            }
        }
        
        public static string ERROR_RETRIEVE_USER_PROFILE {
            get {
                return ResourceManager.GetString("ERROR_RETRIEVE_USER_PROFILE", resourceCulture);
            }
        }
        
        public static string UPDATE_PROFILE {
            get {
                return ResourceManager.GetString("UPDATE_PROFILE", resourceCulture);
            }
        }
        
        public static string UPDATE_PROFILE_PICTURE {
            get {
                return ResourceManager.GetString("UPDATE_PROFILE_PICTURE", resourceCulture);
            }
        }
        
        public static string MY_FLIGHTS {
            get {
                return ResourceManager.GetString("MY_FLIGHTS", resourceCulture);
            }
        }
        
        public static string MY_PURCHASES {
            get {
                return ResourceManager.GetString("MY_PURCHASES", resourceCulture);
            }
        }
        
        public static string VMP_CARD {
            get {
                return ResourceManager.GetString("VMP_CARD", resourceCulture);
            }
        }
        
        public static string VMP_REMOVE_TITLE {
            get {
                return ResourceManager.GetString("VMP_REMOVE_TITLE", resourceCulture);
            }
        }
        
        public static string VMP_REMOVE {
            get {
                return ResourceManager.GetString("VMP_REMOVE", resourceCulture);
            }
        }
        
        public static string ACTIVE {
            get {
                return ResourceManager.GetString("ACTIVE", resourceCulture);
            }
        }
        
        public static string CRONOLOGY {
            get {
                return ResourceManager.GetString("CRONOLOGY", resourceCulture);
            }
        }
        
        public static string NO_FLIGHTS {
            get {
                return ResourceManager.GetString("NO_FLIGHTS", resourceCulture);
            }
        }
        
        public static string DELETE {
            get {
                return ResourceManager.GetString("DELETE", resourceCulture);
            }
        }
        
        public static string NO_PURCHASES {
            get {
                return ResourceManager.GetString("NO_PURCHASES", resourceCulture);
            }
        }
        
        public static string PARKING {
            get {
                return ResourceManager.GetString("PARKING", resourceCulture);
            }
        }
        
        public static string FAST_TRACK {
            get {
                return ResourceManager.GetString("FAST_TRACK", resourceCulture);
            }
        }
        
        public static string VIP_LOUNGE {
            get {
                return ResourceManager.GetString("VIP_LOUNGE", resourceCulture);
            }
        }
        
        public static string LUGGAGE_WRAPPING {
            get {
                return ResourceManager.GetString("LUGGAGE_WRAPPING", resourceCulture);
            }
        }
        
        public static string COUPON {
            get {
                return ResourceManager.GetString("COUPON", resourceCulture);
            }
        }
        
        public static string VOUCHER {
            get {
                return ResourceManager.GetString("VOUCHER", resourceCulture);
            }
        }
        
        public static string VOUCHER_FROM {
            get {
                return ResourceManager.GetString("VOUCHER_FROM", resourceCulture);
            }
        }
        
        public static string VOUCHER_TO {
            get {
                return ResourceManager.GetString("VOUCHER_TO", resourceCulture);
            }
        }
        
        public static string FROM {
            get {
                return ResourceManager.GetString("FROM", resourceCulture);
            }
        }
        
        public static string TO {
            get {
                return ResourceManager.GetString("TO", resourceCulture);
            }
        }
        
        public static string PURCHASE_DETAIL_TITLE {
            get {
                return ResourceManager.GetString("PURCHASE_DETAIL_TITLE", resourceCulture);
            }
        }
        
        public static string PARKING_MSG {
            get {
                return ResourceManager.GetString("PARKING_MSG", resourceCulture);
            }
        }
        
        public static string FAST_TRACK_MSG {
            get {
                return ResourceManager.GetString("FAST_TRACK_MSG", resourceCulture);
            }
        }
        
        public static string VIP_LOUNGE_MSG {
            get {
                return ResourceManager.GetString("VIP_LOUNGE_MSG", resourceCulture);
            }
        }
        
        public static string COUPON_MSG {
            get {
                return ResourceManager.GetString("COUPON_MSG", resourceCulture);
            }
        }
        
        public static string PIN {
            get {
                return ResourceManager.GetString("PIN", resourceCulture);
            }
        }
        
        public static string ERR_PURCHASES {
            get {
                return ResourceManager.GetString("ERR_PURCHASES", resourceCulture);
            }
        }
        
        public static string VMP_MSG {
            get {
                return ResourceManager.GetString("VMP_MSG", resourceCulture);
            }
        }
        
        public static string VMP_SLIDER_CARD {
            get {
                return ResourceManager.GetString("VMP_SLIDER_CARD", resourceCulture);
            }
        }
        
        public static string POINTS {
            get {
                return ResourceManager.GetString("POINTS", resourceCulture);
            }
        }
        
        public static string MY_PRIZES {
            get {
                return ResourceManager.GetString("MY_PRIZES", resourceCulture);
            }
        }
        
        public static string FAST_TRACK_USE_LEFT {
            get {
                return ResourceManager.GetString("FAST_TRACK_USE_LEFT", resourceCulture);
            }
        }
        
        public static string VIP_LOUNGE_USE_LEFT {
            get {
                return ResourceManager.GetString("VIP_LOUNGE_USE_LEFT", resourceCulture);
            }
        }
        
        public static string VOUCHER_USE_LEFT {
            get {
                return ResourceManager.GetString("VOUCHER_USE_LEFT", resourceCulture);
            }
        }
        
        public static string MY_PRIZES_CHRONO_MSG {
            get {
                return ResourceManager.GetString("MY_PRIZES_CHRONO_MSG", resourceCulture);
            }
        }
        
        public static string CODE {
            get {
                return ResourceManager.GetString("CODE", resourceCulture);
            }
        }
        
        public static string TRACKING_MAX_FLIGHTS_ERROR {
            get {
                return ResourceManager.GetString("TRACKING_MAX_FLIGHTS_ERROR", resourceCulture);
            }
        }
        
        public static string TRACKING_ALREDY_SUBSCRIBED_ERROR {
            get {
                return ResourceManager.GetString("TRACKING_ALREDY_SUBSCRIBED_ERROR", resourceCulture);
            }
        }
        
        public static string TRACKING_SUBSCRIBE_GENERIC_ERROR {
            get {
                return ResourceManager.GetString("TRACKING_SUBSCRIBE_GENERIC_ERROR", resourceCulture);
            }
        }
        
        public static string TRACKING_SUSPEND_GENERIC_ERROR {
            get {
                return ResourceManager.GetString("TRACKING_SUSPEND_GENERIC_ERROR", resourceCulture);
            }
        }
        
        public static string MF_TRACKING_ENABLED {
            get {
                return ResourceManager.GetString("MF_TRACKING_ENABLED", resourceCulture);
            }
        }
        
        public static string ERR_VMP_12 {
            get {
                return ResourceManager.GetString("ERR_VMP_12", resourceCulture);
            }
        }
        
        public static string ERR_VMP_506 {
            get {
                return ResourceManager.GetString("ERR_VMP_506", resourceCulture);
            }
        }
        
        public static string ERR_VMP_700 {
            get {
                return ResourceManager.GetString("ERR_VMP_700", resourceCulture);
            }
        }
        
        public static string ERR_VMP_5004 {
            get {
                return ResourceManager.GetString("ERR_VMP_5004", resourceCulture);
            }
        }
        
        public static string ERR_VMP_5005 {
            get {
                return ResourceManager.GetString("ERR_VMP_5005", resourceCulture);
            }
        }
        
        public static string ERR_VMP_5022 {
            get {
                return ResourceManager.GetString("ERR_VMP_5022", resourceCulture);
            }
        }
        
        public static string WEATHER_INFO {
            get {
                return ResourceManager.GetString("WEATHER_INFO", resourceCulture);
            }
        }
        
        public static string SNOW {
            get {
                return ResourceManager.GetString("SNOW", resourceCulture);
            }
        }
        
        public static string PERCEIVED_TEMP {
            get {
                return ResourceManager.GetString("PERCEIVED_TEMP", resourceCulture);
            }
        }
        
        public static string WIND {
            get {
                return ResourceManager.GetString("WIND", resourceCulture);
            }
        }
        
        public static string UV {
            get {
                return ResourceManager.GetString("UV", resourceCulture);
            }
        }
        
        public static string HUMIDITY {
            get {
                return ResourceManager.GetString("HUMIDITY", resourceCulture);
            }
        }
        
        public static string PRESSURE {
            get {
                return ResourceManager.GetString("PRESSURE", resourceCulture);
            }
        }
        
        public static string RAINFALL {
            get {
                return ResourceManager.GetString("RAINFALL", resourceCulture);
            }
        }
        
        public static string INFO {
            get {
                return ResourceManager.GetString("INFO", resourceCulture);
            }
        }
        
        public static string OPEN_DETAIL {
            get {
                return ResourceManager.GetString("OPEN_DETAIL", resourceCulture);
            }
        }
        
        public static string F_EVENT_TITLE {
            get {
                return ResourceManager.GetString("F_EVENT_TITLE", resourceCulture);
            }
        }
        
        public static string F_EVENT_DESCRIPTION_1 {
            get {
                return ResourceManager.GetString("F_EVENT_DESCRIPTION_1", resourceCulture);
            }
        }
        
        public static string F_EVENT_DESCRIPTION_2 {
            get {
                return ResourceManager.GetString("F_EVENT_DESCRIPTION_2", resourceCulture);
            }
        }
        
        public static string F_EVENT_DESCRIPTION_3 {
            get {
                return ResourceManager.GetString("F_EVENT_DESCRIPTION_3", resourceCulture);
            }
        }
        
        public static string SAVED {
            get {
                return ResourceManager.GetString("SAVED", resourceCulture);
            }
        }
        
        public static string OUR_PARKINGS {
            get {
                return ResourceManager.GetString("OUR_PARKINGS", resourceCulture);
            }
        }
        
        public static string PARKINGS_DESC_LIN {
            get {
                return ResourceManager.GetString("PARKINGS_DESC_LIN", resourceCulture);
            }
        }
        
        public static string PARKINGS_DESC_MXP {
            get {
                return ResourceManager.GetString("PARKINGS_DESC_MXP", resourceCulture);
            }
        }
        
        public static string FIND_OUT_MORE {
            get {
                return ResourceManager.GetString("FIND_OUT_MORE", resourceCulture);
            }
        }
        
        public static string CLOSE {
            get {
                return ResourceManager.GetString("CLOSE", resourceCulture);
            }
        }
        
        public static string PLACES {
            get {
                return ResourceManager.GetString("PLACES", resourceCulture);
            }
        }
        
        public static string COVERED {
            get {
                return ResourceManager.GetString("COVERED", resourceCulture);
            }
        }
        
        public static string DISTANCE {
            get {
                return ResourceManager.GetString("DISTANCE", resourceCulture);
            }
        }
        
        public static string SHOP_LIST_TITLE_RESTAURANTS {
            get {
                return ResourceManager.GetString("SHOP_LIST_TITLE_RESTAURANTS", resourceCulture);
            }
        }
        
        public static string SHOP_LIST_TITLE_SHOPS {
            get {
                return ResourceManager.GetString("SHOP_LIST_TITLE_SHOPS", resourceCulture);
            }
        }
        
        public static string SHOP_LIST_SEARCH {
            get {
                return ResourceManager.GetString("SHOP_LIST_SEARCH", resourceCulture);
            }
        }
        
        public static string SHOP_LIST_SEARCH_CLOSE {
            get {
                return ResourceManager.GetString("SHOP_LIST_SEARCH_CLOSE", resourceCulture);
            }
        }
        
        public static string SHOP_LIST_SEARCH_OPEN {
            get {
                return ResourceManager.GetString("SHOP_LIST_SEARCH_OPEN", resourceCulture);
            }
        }
        
        public static string SHOP_LIST_SEARCH_BTN {
            get {
                return ResourceManager.GetString("SHOP_LIST_SEARCH_BTN", resourceCulture);
            }
        }
        
        public static string SHOP_LIST_SEARCH_VMP {
            get {
                return ResourceManager.GetString("SHOP_LIST_SEARCH_VMP", resourceCulture);
            }
        }
        
        public static string SHOP_DETAIL_VIAMILANO_LABEL {
            get {
                return ResourceManager.GetString("SHOP_DETAIL_VIAMILANO_LABEL", resourceCulture);
            }
        }
        
        public static string SHOP_DETAIL_PERMITS_ALL {
            get {
                return ResourceManager.GetString("SHOP_DETAIL_PERMITS_ALL", resourceCulture);
            }
        }
        
        public static string SHOP_DETAIL_PERMITS_FREE {
            get {
                return ResourceManager.GetString("SHOP_DETAIL_PERMITS_FREE", resourceCulture);
            }
        }
        
        public static string SHOP_DETAIL_PERMITS_ARRIVALS {
            get {
                return ResourceManager.GetString("SHOP_DETAIL_PERMITS_ARRIVALS", resourceCulture);
            }
        }
        
        public static string SHOP_DETAIL_PERMITS_DEPARTURES {
            get {
                return ResourceManager.GetString("SHOP_DETAIL_PERMITS_DEPARTURES", resourceCulture);
            }
        }
        
        public static string SHOP_DETAIL_PERMITS_TRANSIT {
            get {
                return ResourceManager.GetString("SHOP_DETAIL_PERMITS_TRANSIT", resourceCulture);
            }
        }
        
        public static string SHOP_DETAIL_SHOW_IN_MAP {
            get {
                return ResourceManager.GetString("SHOP_DETAIL_SHOW_IN_MAP", resourceCulture);
            }
        }
        
        public static string ALL {
            get {
                return ResourceManager.GetString("ALL", resourceCulture);
            }
        }
        
        public static string DONE {
            get {
                return ResourceManager.GetString("DONE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_DIRECTIONS_BUTTON {
            get {
                return ResourceManager.GetString("TRANSPORTS_DIRECTIONS_BUTTON", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_CAR_TITLE {
            get {
                return ResourceManager.GetString("TRANSPORTS_CAR_TITLE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_CAR_DESCRIPTION {
            get {
                return ResourceManager.GetString("TRANSPORTS_CAR_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_CAR_DESCRIPTION_MXP {
            get {
                return ResourceManager.GetString("TRANSPORTS_CAR_DESCRIPTION_MXP", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_PULLMAN_DESCRIPTION {
            get {
                return ResourceManager.GetString("TRANSPORTS_PULLMAN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_PULLMAN_DESCRIPTION_MXP {
            get {
                return ResourceManager.GetString("TRANSPORTS_PULLMAN_DESCRIPTION_MXP", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_TAXI_TITLE {
            get {
                return ResourceManager.GetString("TRANSPORTS_TAXI_TITLE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_TAXI_DESCRIPTION {
            get {
                return ResourceManager.GetString("TRANSPORTS_TAXI_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_TAXI_DESCRIPTION_MXP {
            get {
                return ResourceManager.GetString("TRANSPORTS_TAXI_DESCRIPTION_MXP", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MXPE_TITLE {
            get {
                return ResourceManager.GetString("TRANSPORTS_MXPE_TITLE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MXPE_DESCRIPTION {
            get {
                return ResourceManager.GetString("TRANSPORTS_MXPE_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_TRAINS_TITLE {
            get {
                return ResourceManager.GetString("TRANSPORTS_TRAINS_TITLE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_TRAINS_DESCRIPTION {
            get {
                return ResourceManager.GetString("TRANSPORTS_TRAINS_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MORE {
            get {
                return ResourceManager.GetString("TRANSPORTS_MORE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MALPENSA_TITLE {
            get {
                return ResourceManager.GetString("TRANSPORTS_MALPENSA_TITLE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MALPENSA_ADDRESS {
            get {
                return ResourceManager.GetString("TRANSPORTS_MALPENSA_ADDRESS", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MALPENSA_PHONE {
            get {
                return ResourceManager.GetString("TRANSPORTS_MALPENSA_PHONE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_LINATE_TITLE {
            get {
                return ResourceManager.GetString("TRANSPORTS_LINATE_TITLE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_LINATE_ADDRESS {
            get {
                return ResourceManager.GetString("TRANSPORTS_LINATE_ADDRESS", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_LINATE_PHONE {
            get {
                return ResourceManager.GetString("TRANSPORTS_LINATE_PHONE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_CAR_BUTTON {
            get {
                return ResourceManager.GetString("TRANSPORTS_CAR_BUTTON", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MAPS_BUTTON {
            get {
                return ResourceManager.GetString("TRANSPORTS_MAPS_BUTTON", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_WEBCAM_BUTTON {
            get {
                return ResourceManager.GetString("TRANSPORTS_WEBCAM_BUTTON", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MXPE_SEL_DEPARTURE {
            get {
                return ResourceManager.GetString("TRANSPORTS_MXPE_SEL_DEPARTURE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MXPE_SEL_DESTINATION {
            get {
                return ResourceManager.GetString("TRANSPORTS_MXPE_SEL_DESTINATION", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MXPE_SEL_DATE {
            get {
                return ResourceManager.GetString("TRANSPORTS_MXPE_SEL_DATE", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_MXPE_SEL_HOUR {
            get {
                return ResourceManager.GetString("TRANSPORTS_MXPE_SEL_HOUR", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_PUBLIC_TRANSPORT_LABEL {
            get {
                return ResourceManager.GetString("TRANSPORTS_PUBLIC_TRANSPORT_LABEL", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_TRAIN_LABEL {
            get {
                return ResourceManager.GetString("TRANSPORTS_TRAIN_LABEL", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_WEBCAM_LABEL {
            get {
                return ResourceManager.GetString("TRANSPORTS_WEBCAM_LABEL", resourceCulture);
            }
        }
        
        public static string SEARCH_LABEL {
            get {
                return ResourceManager.GetString("SEARCH_LABEL", resourceCulture);
            }
        }
        
        public static string DEPARTURE_LABEL {
            get {
                return ResourceManager.GetString("DEPARTURE_LABEL", resourceCulture);
            }
        }
        
        public static string ARRIVAL_LABEL {
            get {
                return ResourceManager.GetString("ARRIVAL_LABEL", resourceCulture);
            }
        }
        
        public static string DURATION_LABEL {
            get {
                return ResourceManager.GetString("DURATION_LABEL", resourceCulture);
            }
        }
        
        public static string TRANSPORT_PUBLIC_STATUS {
            get {
                return ResourceManager.GetString("TRANSPORT_PUBLIC_STATUS", resourceCulture);
            }
        }
        
        public static string TRANSPORT_MXPE_TIMETABLE {
            get {
                return ResourceManager.GetString("TRANSPORT_MXPE_TIMETABLE", resourceCulture);
            }
        }
        
        public static string TRANSPORT_PULLMAN_LABEL {
            get {
                return ResourceManager.GetString("TRANSPORT_PULLMAN_LABEL", resourceCulture);
            }
        }
        
        public static string TRANSPORT_PULLMAN_DEPARTURE_POINT_LABEL {
            get {
                return ResourceManager.GetString("TRANSPORT_PULLMAN_DEPARTURE_POINT_LABEL", resourceCulture);
            }
        }
        
        public static string MAP_CLASSIC_LIN {
            get {
                return ResourceManager.GetString("MAP_CLASSIC_LIN", resourceCulture);
            }
        }
        
        public static string MAP_CLASSIC_MXP_T1 {
            get {
                return ResourceManager.GetString("MAP_CLASSIC_MXP_T1", resourceCulture);
            }
        }
        
        public static string MAP_CLASSIC_MXP_T2 {
            get {
                return ResourceManager.GetString("MAP_CLASSIC_MXP_T2", resourceCulture);
            }
        }
        
        public static string MAP_CLASSIC_DESC {
            get {
                return ResourceManager.GetString("MAP_CLASSIC_DESC", resourceCulture);
            }
        }
        
        public static string TRANSPORT_TITLE {
            get {
                return ResourceManager.GetString("TRANSPORT_TITLE", resourceCulture);
            }
        }
        
        public static string UPDATE_DATA {
            get {
                return ResourceManager.GetString("UPDATE_DATA", resourceCulture);
            }
        }
        
        public static string LINATE {
            get {
                return ResourceManager.GetString("LINATE", resourceCulture);
            }
        }
        
        public static string MALPENSA {
            get {
                return ResourceManager.GetString("MALPENSA", resourceCulture);
            }
        }
        
        public static string EXPIRATION {
            get {
                return ResourceManager.GetString("EXPIRATION", resourceCulture);
            }
        }
        
        public static string CONTACT_US_POLICY {
            get {
                return ResourceManager.GetString("CONTACT_US_POLICY", resourceCulture);
            }
        }
        
        public static string CONTACT_LABEL {
            get {
                return ResourceManager.GetString("CONTACT_LABEL", resourceCulture);
            }
        }
        
        public static string CONTACT_TEXT_BIG {
            get {
                return ResourceManager.GetString("CONTACT_TEXT_BIG", resourceCulture);
            }
        }
        
        public static string CONTACT_TEXT_SMALL_1 {
            get {
                return ResourceManager.GetString("CONTACT_TEXT_SMALL_1", resourceCulture);
            }
        }
        
        public static string CONTACT_CALL_CENTER_PHONE {
            get {
                return ResourceManager.GetString("CONTACT_CALL_CENTER_PHONE", resourceCulture);
            }
        }
        
        public static string CONTACT_TEXT_SMALL {
            get {
                return ResourceManager.GetString("CONTACT_TEXT_SMALL", resourceCulture);
            }
        }
        
        public static string TELEFONO {
            get {
                return ResourceManager.GetString("TELEFONO", resourceCulture);
            }
        }
        
        public static string MESSAGES {
            get {
                return ResourceManager.GetString("MESSAGES", resourceCulture);
            }
        }
        
        public static string TWITTER {
            get {
                return ResourceManager.GetString("TWITTER", resourceCulture);
            }
        }
        
        public static string FAQ {
            get {
                return ResourceManager.GetString("FAQ", resourceCulture);
            }
        }
        
        public static string TEL_NOW {
            get {
                return ResourceManager.GetString("TEL_NOW", resourceCulture);
            }
        }
        
        public static string CALL {
            get {
                return ResourceManager.GetString("CALL", resourceCulture);
            }
        }
        
        public static string TEL_LATER {
            get {
                return ResourceManager.GetString("TEL_LATER", resourceCulture);
            }
        }
        
        public static string GO {
            get {
                return ResourceManager.GetString("GO", resourceCulture);
            }
        }
        
        public static string TEL_LATER_NUM {
            get {
                return ResourceManager.GetString("TEL_LATER_NUM", resourceCulture);
            }
        }
        
        public static string TEL_PREFIX_HINT {
            get {
                return ResourceManager.GetString("TEL_PREFIX_HINT", resourceCulture);
            }
        }
        
        public static string TEL_LATER_NUM_HINT {
            get {
                return ResourceManager.GetString("TEL_LATER_NUM_HINT", resourceCulture);
            }
        }
        
        public static string TEL_LATER_WHEN {
            get {
                return ResourceManager.GetString("TEL_LATER_WHEN", resourceCulture);
            }
        }
        
        public static string TEL_LATER_WHEN_HINT {
            get {
                return ResourceManager.GetString("TEL_LATER_WHEN_HINT", resourceCulture);
            }
        }
        
        public static string ASAP {
            get {
                return ResourceManager.GetString("ASAP", resourceCulture);
            }
        }
        
        public static string TEL_LATER_SEND {
            get {
                return ResourceManager.GetString("TEL_LATER_SEND", resourceCulture);
            }
        }
        
        public static string MES_LIVE_CHAT {
            get {
                return ResourceManager.GetString("MES_LIVE_CHAT", resourceCulture);
            }
        }
        
        public static string MES_EMAIL {
            get {
                return ResourceManager.GetString("MES_EMAIL", resourceCulture);
            }
        }
        
        public static string MES_EMAIL_OBJ {
            get {
                return ResourceManager.GetString("MES_EMAIL_OBJ", resourceCulture);
            }
        }
        
        public static string MES_OBJ_HINT {
            get {
                return ResourceManager.GetString("MES_OBJ_HINT", resourceCulture);
            }
        }
        
        public static string MES_OBJ_AREA_HINT {
            get {
                return ResourceManager.GetString("MES_OBJ_AREA_HINT", resourceCulture);
            }
        }
        
        public static string MES_OBJ_SERVICE_HINT {
            get {
                return ResourceManager.GetString("MES_OBJ_SERVICE_HINT", resourceCulture);
            }
        }
        
        public static string MES_BODY {
            get {
                return ResourceManager.GetString("MES_BODY", resourceCulture);
            }
        }
        
        public static string MES_BODY_HINT {
            get {
                return ResourceManager.GetString("MES_BODY_HINT", resourceCulture);
            }
        }
        
        public static string NOT_LOGGEDIN_USER_ALERT_TITLE {
            get {
                return ResourceManager.GetString("NOT_LOGGEDIN_USER_ALERT_TITLE", resourceCulture);
            }
        }
        
        public static string NOT_LOGGEDIN_USER_ALERT_MSG {
            get {
                return ResourceManager.GetString("NOT_LOGGEDIN_USER_ALERT_MSG", resourceCulture);
            }
        }
        
        public static string INVALID_PHONE_NUMBER {
            get {
                return ResourceManager.GetString("INVALID_PHONE_NUMBER", resourceCulture);
            }
        }
        
        public static string INVALID_FILE_CODE {
            get {
                return ResourceManager.GetString("INVALID_FILE_CODE", resourceCulture);
            }
        }
        
        public static string RECALL_REQ_ALREADY_SENT {
            get {
                return ResourceManager.GetString("RECALL_REQ_ALREADY_SENT", resourceCulture);
            }
        }
        
        public static string RECALL_OK_SENT {
            get {
                return ResourceManager.GetString("RECALL_OK_SENT", resourceCulture);
            }
        }
        
        public static string MAIL_REQ_ALREADY_SENT {
            get {
                return ResourceManager.GetString("MAIL_REQ_ALREADY_SENT", resourceCulture);
            }
        }
        
        public static string MAIL_OK_SENT {
            get {
                return ResourceManager.GetString("MAIL_OK_SENT", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_PUBLIC_TRANSPORT_DESCRIPTION {
            get {
                return ResourceManager.GetString("TRANSPORTS_PUBLIC_TRANSPORT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_PUBLIC_TRANSPORT_DESCRIPTION_MXP {
            get {
                return ResourceManager.GetString("TRANSPORTS_PUBLIC_TRANSPORT_DESCRIPTION_MXP", resourceCulture);
            }
        }
        
        public static string TRANSPORTS_PUBLIC_TRANSPORT_BUTTON {
            get {
                return ResourceManager.GetString("TRANSPORTS_PUBLIC_TRANSPORT_BUTTON", resourceCulture);
            }
        }
        
        public static string MES_WRITE {
            get {
                return ResourceManager.GetString("MES_WRITE", resourceCulture);
            }
        }
        
        public static string TWITTER_STREAM {
            get {
                return ResourceManager.GetString("TWITTER_STREAM", resourceCulture);
            }
        }
        
        public static string TWITTER_PROFILE {
            get {
                return ResourceManager.GetString("TWITTER_PROFILE", resourceCulture);
            }
        }
        
        public static string TWITTER_PROFILE_MSG {
            get {
                return ResourceManager.GetString("TWITTER_PROFILE_MSG", resourceCulture);
            }
        }
        
        public static string TWITTER_HASHTAG_MSG {
            get {
                return ResourceManager.GetString("TWITTER_HASHTAG_MSG", resourceCulture);
            }
        }
        
        public static string TWITTER_HASHTAG {
            get {
                return ResourceManager.GetString("TWITTER_HASHTAG", resourceCulture);
            }
        }
        
        public static string TOAST_NO_GPS {
            get {
                return ResourceManager.GetString("TOAST_NO_GPS", resourceCulture);
            }
        }
        
        public static string TOAST_NO_INTERNET {
            get {
                return ResourceManager.GetString("TOAST_NO_INTERNET", resourceCulture);
            }
        }
        
        public static string WIFI_POPUP_TITLE {
            get {
                return ResourceManager.GetString("WIFI_POPUP_TITLE", resourceCulture);
            }
        }
        
        public static string WIFI_POPUP_WANTTOCONNECT {
            get {
                return ResourceManager.GetString("WIFI_POPUP_WANTTOCONNECT", resourceCulture);
            }
        }
        
        public static string WIFI_MESSAGE_SUCCESS {
            get {
                return ResourceManager.GetString("WIFI_MESSAGE_SUCCESS", resourceCulture);
            }
        }
        
        public static string WIFI_MESSAGE_ERROR {
            get {
                return ResourceManager.GetString("WIFI_MESSAGE_ERROR", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_RECAP_NO_BAGGAGE_LABEL {
            get {
                return ResourceManager.GetString("PERSONALFLYER_RECAP_NO_BAGGAGE_LABEL", resourceCulture);
            }
        }
        
        public static string ERR_CURRENT_POSITION {
            get {
                return ResourceManager.GetString("ERR_CURRENT_POSITION", resourceCulture);
            }
        }
        
        public static string PERSONALFLYER_FINALSTEP_MSG_NOLOGGED_TEXT {
            get {
                return ResourceManager.GetString("PERSONALFLYER_FINALSTEP_MSG_NOLOGGED_TEXT", resourceCulture);
            }
        }
        
        public static string OPEN_LOCALIZATION_SETTINGS {
            get {
                return ResourceManager.GetString("OPEN_LOCALIZATION_SETTINGS", resourceCulture);
            }
        }
        
        public static string OPEN_SETTINGS {
            get {
                return ResourceManager.GetString("OPEN_SETTINGS", resourceCulture);
            }
        }
        
        public static string WIFI_MESSAGE_SUCCESS_LOGGED {
            get {
                return ResourceManager.GetString("WIFI_MESSAGE_SUCCESS_LOGGED", resourceCulture);
            }
        }
        
        public static string ADESION {
            get {
                return ResourceManager.GetString("ADESION", resourceCulture);
            }
        }
        
        public static string FLIGHT_UPDATE {
            get {
                return ResourceManager.GetString("FLIGHT_UPDATE", resourceCulture);
            }
        }
        
        public static string FLIGHT_DATE {
            get {
                return ResourceManager.GetString("FLIGHT_DATE", resourceCulture);
            }
        }
        
        public static string FLIGHT_DEPARTURE {
            get {
                return ResourceManager.GetString("FLIGHT_DEPARTURE", resourceCulture);
            }
        }
        
        public static string FLIGHT_ARRIVAL {
            get {
                return ResourceManager.GetString("FLIGHT_ARRIVAL", resourceCulture);
            }
        }
        
        public static string FLIGHT_CHECKIN {
            get {
                return ResourceManager.GetString("FLIGHT_CHECKIN", resourceCulture);
            }
        }
        
        public static string FLIGHT_GATE {
            get {
                return ResourceManager.GetString("FLIGHT_GATE", resourceCulture);
            }
        }
        
        public static string FLIGHT_CLAIM {
            get {
                return ResourceManager.GetString("FLIGHT_CLAIM", resourceCulture);
            }
        }
        
        public static string ERR_ROUTE {
            get {
                return ResourceManager.GetString("ERR_ROUTE", resourceCulture);
            }
        }
        
        public static string PICKER_SAVE {
            get {
                return ResourceManager.GetString("PICKER_SAVE", resourceCulture);
            }
        }
        
        public static string PICKER_CLOSE {
            get {
                return ResourceManager.GetString("PICKER_CLOSE", resourceCulture);
            }
        }
        
        public static string FLIGHT_PLANNER_CAR_PUBLIC {
            get {
                return ResourceManager.GetString("FLIGHT_PLANNER_CAR_PUBLIC", resourceCulture);
            }
        }
        
        public static string FLIGHT_PLANNER_MXPEXP {
            get {
                return ResourceManager.GetString("FLIGHT_PLANNER_MXPEXP", resourceCulture);
            }
        }
        
        public static string FLIGHT_PLANNER_COACH {
            get {
                return ResourceManager.GetString("FLIGHT_PLANNER_COACH", resourceCulture);
            }
        }
        
        public static string FLIGHT_PLANNER_TAXI {
            get {
                return ResourceManager.GetString("FLIGHT_PLANNER_TAXI", resourceCulture);
            }
        }
        
        public static string PERSONAL_AREA {
            get {
                return ResourceManager.GetString("PERSONAL_AREA", resourceCulture);
            }
        }
        
        public static string CHANGE_PROFILE_MSG {
            get {
                return ResourceManager.GetString("CHANGE_PROFILE_MSG", resourceCulture);
            }
        }
        
        public static string GOOGLE_MAPS_ADDRESS_NOT_FOUND {
            get {
                return ResourceManager.GetString("GOOGLE_MAPS_ADDRESS_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string WIFI_WANTCONNECT_NO_LOGGED_NO_WIFI {
            get {
                return ResourceManager.GetString("WIFI_WANTCONNECT_NO_LOGGED_NO_WIFI", resourceCulture);
            }
        }
        
        public static string WIFI_WANTCONNECT_NO_LOGGED_YES_WIFI {
            get {
                return ResourceManager.GetString("WIFI_WANTCONNECT_NO_LOGGED_YES_WIFI", resourceCulture);
            }
        }
        
        public static string WIFI_WANTCONNECT_YES_LOGGED_NO_WIFI {
            get {
                return ResourceManager.GetString("WIFI_WANTCONNECT_YES_LOGGED_NO_WIFI", resourceCulture);
            }
        }
        
        public static string ERR_REQUIRED_FIELDS {
            get {
                return ResourceManager.GetString("ERR_REQUIRED_FIELDS", resourceCulture);
            }
        }
        
        public static string WEATHER {
            get {
                return ResourceManager.GetString("WEATHER", resourceCulture);
            }
        }
        
        public static string WEATHER_MXP {
            get {
                return ResourceManager.GetString("WEATHER_MXP", resourceCulture);
            }
        }
        
        public static string WEATHER_LIN {
            get {
                return ResourceManager.GetString("WEATHER_LIN", resourceCulture);
            }
        }
        
        public static string MXP_EXP_DEP_STATION {
            get {
                return ResourceManager.GetString("MXP_EXP_DEP_STATION", resourceCulture);
            }
        }
        
        public static string MXP_EXP_ARR_STATION {
            get {
                return ResourceManager.GetString("MXP_EXP_ARR_STATION", resourceCulture);
            }
        }
        
        public static string MXP_EXP_RESULTS_LABEL {
            get {
                return ResourceManager.GetString("MXP_EXP_RESULTS_LABEL", resourceCulture);
            }
        }
        
        public static string MF_TRACKING_OPEN {
            get {
                return ResourceManager.GetString("MF_TRACKING_OPEN", resourceCulture);
            }
        }
        
        public static string FLIGHTDETAIL_AREA {
            get {
                return ResourceManager.GetString("FLIGHTDETAIL_AREA", resourceCulture);
            }
        }
        
        public static string LUGGAGE_WRAPPING_MSG {
            get {
                return ResourceManager.GetString("LUGGAGE_WRAPPING_MSG", resourceCulture);
            }
        }
        
        public static string ACTIVE_TRACKING {
            get {
                return ResourceManager.GetString("ACTIVE_TRACKING", resourceCulture);
            }
        }
        
        public static string RATE_WELCOME {
            get {
                return ResourceManager.GetString("RATE_WELCOME", resourceCulture);
            }
        }
        
        public static string RATE_FORM {
            get {
                return ResourceManager.GetString("RATE_FORM", resourceCulture);
            }
        }
        
        public static string RATE_FORM_BUTTON {
            get {
                return ResourceManager.GetString("RATE_FORM_BUTTON", resourceCulture);
            }
        }
        
        public static string RATE_FINAL_TITLE {
            get {
                return ResourceManager.GetString("RATE_FINAL_TITLE", resourceCulture);
            }
        }
        
        public static string RATE_FINAL_MSG {
            get {
                return ResourceManager.GetString("RATE_FINAL_MSG", resourceCulture);
            }
        }
        
        public static string RATE_ERROR_MSG {
            get {
                return ResourceManager.GetString("RATE_ERROR_MSG", resourceCulture);
            }
        }
        
        public static string ETICKET {
            get {
                return ResourceManager.GetString("ETICKET", resourceCulture);
            }
        }
        
        public static string VIA {
            get {
                return ResourceManager.GetString("VIA", resourceCulture);
            }
        }
        
        public static string MXP_SHOWMORE_TIMETABLE {
            get {
                return ResourceManager.GetString("MXP_SHOWMORE_TIMETABLE", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_LOGIN {
            get {
                return ResourceManager.GetString("FINGERPRINT_LOGIN", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_LOGIN_MSG {
            get {
                return ResourceManager.GetString("FINGERPRINT_LOGIN_MSG", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_LINK {
            get {
                return ResourceManager.GetString("FINGERPRINT_LINK", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_LINK_MSG {
            get {
                return ResourceManager.GetString("FINGERPRINT_LINK_MSG", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_LINK_MSG_ALERT {
            get {
                return ResourceManager.GetString("FINGERPRINT_LINK_MSG_ALERT", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_UNLINK {
            get {
                return ResourceManager.GetString("FINGERPRINT_UNLINK", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_UNLINK_MSG {
            get {
                return ResourceManager.GetString("FINGERPRINT_UNLINK_MSG", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_UNLINK_MSG_ALERT {
            get {
                return ResourceManager.GetString("FINGERPRINT_UNLINK_MSG_ALERT", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_ERROR {
            get {
                return ResourceManager.GetString("FINGERPRINT_ERROR", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_MSG {
            get {
                return ResourceManager.GetString("FINGERPRINT_MSG", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_SWIPE {
            get {
                return ResourceManager.GetString("FINGERPRINT_SWIPE", resourceCulture);
            }
        }
        
        public static string FINGERPRINT_ERROR_1803 {
            get {
                return ResourceManager.GetString("FINGERPRINT_ERROR_1803", resourceCulture);
            }
        }
        
        public static string TOUCHID_LOGIN {
            get {
                return ResourceManager.GetString("TOUCHID_LOGIN", resourceCulture);
            }
        }
        
        public static string TOUCHID_LOGIN_MSG {
            get {
                return ResourceManager.GetString("TOUCHID_LOGIN_MSG", resourceCulture);
            }
        }
        
        public static string TOUCHID_LINK {
            get {
                return ResourceManager.GetString("TOUCHID_LINK", resourceCulture);
            }
        }
        
        public static string TOUCHID_LINK_MSG {
            get {
                return ResourceManager.GetString("TOUCHID_LINK_MSG", resourceCulture);
            }
        }
        
        public static string TOUCHID_LINK_MSG_ALERT {
            get {
                return ResourceManager.GetString("TOUCHID_LINK_MSG_ALERT", resourceCulture);
            }
        }
        
        public static string TOUCHID_UNLINK {
            get {
                return ResourceManager.GetString("TOUCHID_UNLINK", resourceCulture);
            }
        }
        
        public static string TOUCHID_UNLINK_MSG {
            get {
                return ResourceManager.GetString("TOUCHID_UNLINK_MSG", resourceCulture);
            }
        }
        
        public static string TOUCHID_UNLINK_MSG_ALERT {
            get {
                return ResourceManager.GetString("TOUCHID_UNLINK_MSG_ALERT", resourceCulture);
            }
        }
        
        public static string TOUCHID_ERROR {
            get {
                return ResourceManager.GetString("TOUCHID_ERROR", resourceCulture);
            }
        }
        
        public static string TOUCHID_MSG {
            get {
                return ResourceManager.GetString("TOUCHID_MSG", resourceCulture);
            }
        }
        
        public static string TOUCHID_ERROR_1803 {
            get {
                return ResourceManager.GetString("TOUCHID_ERROR_1803", resourceCulture);
            }
        }
        
        public static string MOD_PWD_MSG {
            get {
                return ResourceManager.GetString("MOD_PWD_MSG", resourceCulture);
            }
        }
        
        public static string CURRENT_NEW_PWD_SAME {
            get {
                return ResourceManager.GetString("CURRENT_NEW_PWD_SAME", resourceCulture);
            }
        }
        
        public static string PWDs_NOT_MATCH {
            get {
                return ResourceManager.GetString("PWDs_NOT_MATCH", resourceCulture);
            }
        }
        
        public static string MOD_PWD {
            get {
                return ResourceManager.GetString("MOD_PWD", resourceCulture);
            }
        }
        
        public static string MOD_PWD_SUCCESS {
            get {
                return ResourceManager.GetString("MOD_PWD_SUCCESS", resourceCulture);
            }
        }
        
        public static string MOD_PWD_CURRENT_PWD {
            get {
                return ResourceManager.GetString("MOD_PWD_CURRENT_PWD", resourceCulture);
            }
        }
        
        public static string MOD_PWD_NEW_PWD {
            get {
                return ResourceManager.GetString("MOD_PWD_NEW_PWD", resourceCulture);
            }
        }
        
        public static string MOD_PWD_CONFIRM_NEW_PWD {
            get {
                return ResourceManager.GetString("MOD_PWD_CONFIRM_NEW_PWD", resourceCulture);
            }
        }
        
        public static string QM_TRACKING_TITLE {
            get {
                return ResourceManager.GetString("QM_TRACKING_TITLE", resourceCulture);
            }
        }
        
        public static string QM_TRACKING_NO_FLIGHTS {
            get {
                return ResourceManager.GetString("QM_TRACKING_NO_FLIGHTS", resourceCulture);
            }
        }
        
        public static string QM_TRACKING_NO_FLIGHTS_FIND {
            get {
                return ResourceManager.GetString("QM_TRACKING_NO_FLIGHTS_FIND", resourceCulture);
            }
        }
        
        public static string QM_TRACKING_BTN {
            get {
                return ResourceManager.GetString("QM_TRACKING_BTN", resourceCulture);
            }
        }
        
        public static string QM_CHAT_TITLE {
            get {
                return ResourceManager.GetString("QM_CHAT_TITLE", resourceCulture);
            }
        }
        
        public static string QM_CHAT {
            get {
                return ResourceManager.GetString("QM_CHAT", resourceCulture);
            }
        }
        
        public static string QM_CHAT_BTN {
            get {
                return ResourceManager.GetString("QM_CHAT_BTN", resourceCulture);
            }
        }
        
        public static string QM_VMP_TITLE {
            get {
                return ResourceManager.GetString("QM_VMP_TITLE", resourceCulture);
            }
        }
        
        public static string QM_VMP {
            get {
                return ResourceManager.GetString("QM_VMP", resourceCulture);
            }
        }
        
        public static string QM_VMP_BTN {
            get {
                return ResourceManager.GetString("QM_VMP_BTN", resourceCulture);
            }
        }
        
        public static string QM_SHOP_TITLE {
            get {
                return ResourceManager.GetString("QM_SHOP_TITLE", resourceCulture);
            }
        }
        
        public static string QM_SHOP {
            get {
                return ResourceManager.GetString("QM_SHOP", resourceCulture);
            }
        }
        
        public static string QM_SHOP_BTN {
            get {
                return ResourceManager.GetString("QM_SHOP_BTN", resourceCulture);
            }
        }
        
        public static string QM_PURCHASES_BTN {
            get {
                return ResourceManager.GetString("QM_PURCHASES_BTN", resourceCulture);
            }
        }
        
        public static string NOTIFICATION_PROMO_GO {
            get {
                return ResourceManager.GetString("NOTIFICATION_PROMO_GO", resourceCulture);
            }
        }
        
        public static string PRM_AT_AIRPORT {
            get {
                return ResourceManager.GetString("PRM_AT_AIRPORT", resourceCulture);
            }
        }
        
        public static string PRM_ACCESS_POINTS {
            get {
                return ResourceManager.GetString("PRM_ACCESS_POINTS", resourceCulture);
            }
        }
        
        public static string PRM_ACCESS_POINTS_MSG {
            get {
                return ResourceManager.GetString("PRM_ACCESS_POINTS_MSG", resourceCulture);
            }
        }
        
        public static string PRM_SALA_AMICA {
            get {
                return ResourceManager.GetString("PRM_SALA_AMICA", resourceCulture);
            }
        }
        
        public static string PRM_SALA_AMICA_MSG {
            get {
                return ResourceManager.GetString("PRM_SALA_AMICA_MSG", resourceCulture);
            }
        }
        
        public static string PRM_FAQ {
            get {
                return ResourceManager.GetString("PRM_FAQ", resourceCulture);
            }
        }
        
        public static string PRM_BOOK_ERROR {
            get {
                return ResourceManager.GetString("PRM_BOOK_ERROR", resourceCulture);
            }
        }
        
        public static string LIN_T0 {
            get {
                return ResourceManager.GetString("LIN_T0", resourceCulture);
            }
        }
        
        public static string MXP_T1 {
            get {
                return ResourceManager.GetString("MXP_T1", resourceCulture);
            }
        }
        
        public static string MXP_T2 {
            get {
                return ResourceManager.GetString("MXP_T2", resourceCulture);
            }
        }
        
        public static string PRM_CAR {
            get {
                return ResourceManager.GetString("PRM_CAR", resourceCulture);
            }
        }
        
        public static string PRM_TAXI {
            get {
                return ResourceManager.GetString("PRM_TAXI", resourceCulture);
            }
        }
        
        public static string PRM_TRAIN {
            get {
                return ResourceManager.GetString("PRM_TRAIN", resourceCulture);
            }
        }
        
        public static string PRM_BUS {
            get {
                return ResourceManager.GetString("PRM_BUS", resourceCulture);
            }
        }
        
        public static string PRM_OTHER {
            get {
                return ResourceManager.GetString("PRM_OTHER", resourceCulture);
            }
        }
        
        public static string SELECT {
            get {
                return ResourceManager.GetString("SELECT", resourceCulture);
            }
        }
        
        public static string REQUEST_OK_SENT {
            get {
                return ResourceManager.GetString("REQUEST_OK_SENT", resourceCulture);
            }
        }
        
        public static string REQUEST_ALREADY_SENT {
            get {
                return ResourceManager.GetString("REQUEST_ALREADY_SENT", resourceCulture);
            }
        }
        
        public static string PRM_REQUEST_OK_SENT_TITLE {
            get {
                return ResourceManager.GetString("PRM_REQUEST_OK_SENT_TITLE", resourceCulture);
            }
        }
        
        public static string PRM_REQUEST_OK_SENT {
            get {
                return ResourceManager.GetString("PRM_REQUEST_OK_SENT", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_DAY_ERROR {
            get {
                return ResourceManager.GetString("PRM_SELECT_DAY_ERROR", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_AIRPORT_ERROR {
            get {
                return ResourceManager.GetString("PRM_SELECT_AIRPORT_ERROR", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_AIRPORT {
            get {
                return ResourceManager.GetString("PRM_SELECT_AIRPORT", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_DATE {
            get {
                return ResourceManager.GetString("PRM_SELECT_DATE", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_F_NUMBER {
            get {
                return ResourceManager.GetString("PRM_SELECT_F_NUMBER", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_F_ROUTING {
            get {
                return ResourceManager.GetString("PRM_SELECT_F_ROUTING", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_TRANSPORTATION {
            get {
                return ResourceManager.GetString("PRM_SELECT_TRANSPORTATION", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_ASSISTANCE {
            get {
                return ResourceManager.GetString("PRM_SELECT_ASSISTANCE", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_WHEELCHAIR {
            get {
                return ResourceManager.GetString("PRM_SELECT_WHEELCHAIR", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_COMPANION {
            get {
                return ResourceManager.GetString("PRM_SELECT_COMPANION", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_BAGGAGE {
            get {
                return ResourceManager.GetString("PRM_SELECT_BAGGAGE", resourceCulture);
            }
        }
        
        public static string PRM_SELECT_DOG {
            get {
                return ResourceManager.GetString("PRM_SELECT_DOG", resourceCulture);
            }
        }
        
        public static string SEND {
            get {
                return ResourceManager.GetString("SEND", resourceCulture);
            }
        }
        
        public static string PRM_BOOKING_TITLE {
            get {
                return ResourceManager.GetString("PRM_BOOKING_TITLE", resourceCulture);
            }
        }
        
        public static string PRM_BOOKING_ME {
            get {
                return ResourceManager.GetString("PRM_BOOKING_ME", resourceCulture);
            }
        }
        
        public static string PRM_BOOKING_3PARTY {
            get {
                return ResourceManager.GetString("PRM_BOOKING_3PARTY", resourceCulture);
            }
        }
        
        public static string PAX_NAME {
            get {
                return ResourceManager.GetString("PAX_NAME", resourceCulture);
            }
        }
        
        public static string PAX_SURNAME {
            get {
                return ResourceManager.GetString("PAX_SURNAME", resourceCulture);
            }
        }
        
        public static string REMEMBER_OF {
            get {
                return ResourceManager.GetString("REMEMBER_OF", resourceCulture);
            }
        }
        
        public static string PRM_REMEMBER_ADVICE {
            get {
                return ResourceManager.GetString("PRM_REMEMBER_ADVICE", resourceCulture);
            }
        }
        
        public static string READ {
            get {
                return ResourceManager.GetString("READ", resourceCulture);
            }
        }
        
        public static string LOGGED_SERVICE {
            get {
                return ResourceManager.GetString("LOGGED_SERVICE", resourceCulture);
            }
        }
        
        public static string PRM_GATE_ERROR_REQ {
            get {
                return ResourceManager.GetString("PRM_GATE_ERROR_REQ", resourceCulture);
            }
        }
        
        public static string PRM_RECALL_ERROR_REQ {
            get {
                return ResourceManager.GetString("PRM_RECALL_ERROR_REQ", resourceCulture);
            }
        }
        
        public static string PRM_RECALL_ALREADY_SENT {
            get {
                return ResourceManager.GetString("PRM_RECALL_ALREADY_SENT", resourceCulture);
            }
        }
        
        public static string PRM_RECALL_OK_TITLE {
            get {
                return ResourceManager.GetString("PRM_RECALL_OK_TITLE", resourceCulture);
            }
        }
        
        public static string PRM_RECALL_OK_TEXT {
            get {
                return ResourceManager.GetString("PRM_RECALL_OK_TEXT", resourceCulture);
            }
        }
        
        public static string PRM_GATE_TITLE {
            get {
                return ResourceManager.GetString("PRM_GATE_TITLE", resourceCulture);
            }
        }
        
        public static string PRM_GATE_MAIN {
            get {
                return ResourceManager.GetString("PRM_GATE_MAIN", resourceCulture);
            }
        }
        
        public static string PRM_GATE_NUM_INFO {
            get {
                return ResourceManager.GetString("PRM_GATE_NUM_INFO", resourceCulture);
            }
        }
        
        public static string PRM_GATE_PREFIX {
            get {
                return ResourceManager.GetString("PRM_GATE_PREFIX", resourceCulture);
            }
        }
        
        public static string PRM_GATE_MISSING_PREFIX {
            get {
                return ResourceManager.GetString("PRM_GATE_MISSING_PREFIX", resourceCulture);
            }
        }
        
        public static string PRM_GATE_NUM_PHOLDER {
            get {
                return ResourceManager.GetString("PRM_GATE_NUM_PHOLDER", resourceCulture);
            }
        }
        
        public static string PRM_GATE_CODE_INFO {
            get {
                return ResourceManager.GetString("PRM_GATE_CODE_INFO", resourceCulture);
            }
        }
        
        public static string PRM_GATE_CODE_PHOLDER {
            get {
                return ResourceManager.GetString("PRM_GATE_CODE_PHOLDER", resourceCulture);
            }
        }
        
        public static string PRM_GATE_SEND {
            get {
                return ResourceManager.GetString("PRM_GATE_SEND", resourceCulture);
            }
        }
        
        public static string PRM_GATE_RECALL_TITLE {
            get {
                return ResourceManager.GetString("PRM_GATE_RECALL_TITLE", resourceCulture);
            }
        }
        
        public static string PRM_GATE_RECALL_INFO1 {
            get {
                return ResourceManager.GetString("PRM_GATE_RECALL_INFO1", resourceCulture);
            }
        }
        
        public static string PRM_GATE_RECALL_INFO2 {
            get {
                return ResourceManager.GetString("PRM_GATE_RECALL_INFO2", resourceCulture);
            }
        }
        
        public static string PRM_GATE_RECALL_SEND {
            get {
                return ResourceManager.GetString("PRM_GATE_RECALL_SEND", resourceCulture);
            }
        }
        
        public static string PRM_BLND {
            get {
                return ResourceManager.GetString("PRM_BLND", resourceCulture);
            }
        }
        
        public static string PRM_WCHR {
            get {
                return ResourceManager.GetString("PRM_WCHR", resourceCulture);
            }
        }
        
        public static string PRM_WCHS {
            get {
                return ResourceManager.GetString("PRM_WCHS", resourceCulture);
            }
        }
        
        public static string PRM_WCHC {
            get {
                return ResourceManager.GetString("PRM_WCHC", resourceCulture);
            }
        }
        
        public static string PRM_DEAF {
            get {
                return ResourceManager.GetString("PRM_DEAF", resourceCulture);
            }
        }
        
        public static string PRM_DPNA {
            get {
                return ResourceManager.GetString("PRM_DPNA", resourceCulture);
            }
        }
        
        public static string GO_TO_SURVEY {
            get {
                return ResourceManager.GetString("GO_TO_SURVEY", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9110 {
            get {
                return ResourceManager.GetString("PRM_ERR_9110", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9201 {
            get {
                return ResourceManager.GetString("PRM_ERR_9201", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9202 {
            get {
                return ResourceManager.GetString("PRM_ERR_9202", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9203 {
            get {
                return ResourceManager.GetString("PRM_ERR_9203", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9204 {
            get {
                return ResourceManager.GetString("PRM_ERR_9204", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9205 {
            get {
                return ResourceManager.GetString("PRM_ERR_9205", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9206 {
            get {
                return ResourceManager.GetString("PRM_ERR_9206", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9207 {
            get {
                return ResourceManager.GetString("PRM_ERR_9207", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9208 {
            get {
                return ResourceManager.GetString("PRM_ERR_9208", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9209 {
            get {
                return ResourceManager.GetString("PRM_ERR_9209", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9210 {
            get {
                return ResourceManager.GetString("PRM_ERR_9210", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9211 {
            get {
                return ResourceManager.GetString("PRM_ERR_9211", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9212 {
            get {
                return ResourceManager.GetString("PRM_ERR_9212", resourceCulture);
            }
        }
        
        public static string PRM_ERR_9213 {
            get {
                return ResourceManager.GetString("PRM_ERR_9213", resourceCulture);
            }
        }

        public static string PRM_ERR_9214
        {
            get { return ResourceManager.GetString("PRM_ERR_9214", resourceCulture); }
        }

        public static string QM_PRM_TITLE {
            get {
                return ResourceManager.GetString("QM_PRM_TITLE", resourceCulture);
            }
        }
        
        public static string QM_PRM {
            get {
                return ResourceManager.GetString("QM_PRM", resourceCulture);
            }
        }
        
        public static string QM_PRM_BTN {
            get {
                return ResourceManager.GetString("QM_PRM_BTN", resourceCulture);
            }
        }
        
        public static string FILL_FORM {
            get {
                return ResourceManager.GetString("FILL_FORM", resourceCulture);
            }
        }
        
        public static string VMP_POINTS {
            get {
                return ResourceManager.GetString("VMP_POINTS", resourceCulture);
            }
        }
        
        public static string VMP_MY_BENEFITS {
            get {
                return ResourceManager.GetString("VMP_MY_BENEFITS", resourceCulture);
            }
        }
        
        public static string VMP_CATALOG {
            get {
                return ResourceManager.GetString("VMP_CATALOG", resourceCulture);
            }
        }
        
        public static string VMP_STATEMENTS {
            get {
                return ResourceManager.GetString("VMP_STATEMENTS", resourceCulture);
            }
        }
        
        public static string VMP_CARD_REQUEST {
            get {
                return ResourceManager.GetString("VMP_CARD_REQUEST", resourceCulture);
            }
        }
        
        public static string VMP_REWARD_LABEL {
            get {
                return ResourceManager.GetString("VMP_REWARD_LABEL", resourceCulture);
            }
        }
        
        public static string VMP_REQUEST_PRIZE_LABEL {
            get {
                return ResourceManager.GetString("VMP_REQUEST_PRIZE_LABEL", resourceCulture);
            }
        }
        
        public static string VMP_NECESSARY_POINTS {
            get {
                return ResourceManager.GetString("VMP_NECESSARY_POINTS", resourceCulture);
            }
        }
        
        public static string VMP_REMAINING_POINTS {
            get {
                return ResourceManager.GetString("VMP_REMAINING_POINTS", resourceCulture);
            }
        }
        
        public static string VMP_REQUEST_PRIZE_ALERT_TITLE {
            get {
                return ResourceManager.GetString("VMP_REQUEST_PRIZE_ALERT_TITLE", resourceCulture);
            }
        }
        
        public static string VMP_REQUEST_PRIZE_ALERT_MSG {
            get {
                return ResourceManager.GetString("VMP_REQUEST_PRIZE_ALERT_MSG", resourceCulture);
            }
        }
        
        public static string VMP_REQUEST_PRIZE_ALERT_MSG_OK {
            get {
                return ResourceManager.GetString("VMP_REQUEST_PRIZE_ALERT_MSG_OK", resourceCulture);
            }
        }
        
        public static string VMP_REQUEST_PRIZE_ALERT_MSG_ERROR {
            get {
                return ResourceManager.GetString("VMP_REQUEST_PRIZE_ALERT_MSG_ERROR", resourceCulture);
            }
        }
        
        public static string RESET {
            get {
                return ResourceManager.GetString("RESET", resourceCulture);
            }
        }
        
        public static string SELECTED_AIRPORT_CHANGED {
            get {
                return ResourceManager.GetString("SELECTED_AIRPORT_CHANGED", resourceCulture);
            }
        }
        
        public static string VMP_CREDIT_REPORT_TITLE_LABEL {
            get {
                return ResourceManager.GetString("VMP_CREDIT_REPORT_TITLE_LABEL", resourceCulture);
            }
        }
        
        public static string VMP_CREDIT_REPORT_DESCRIPTION_LABEL {
            get {
                return ResourceManager.GetString("VMP_CREDIT_REPORT_DESCRIPTION_LABEL", resourceCulture);
            }
        }
        
        public static string WARNING_YOU_SHOULD_PICK_TWO_DATES {
            get {
                return ResourceManager.GetString("WARNING_YOU_SHOULD_PICK_TWO_DATES", resourceCulture);
            }
        }
        
        public static string ERROR_RANGE_DATES_FROM_GREATER_THAN_TO {
            get {
                return ResourceManager.GetString("ERROR_RANGE_DATES_FROM_GREATER_THAN_TO", resourceCulture);
            }
        }
        
        public static string DESCRIPTION {
            get {
                return ResourceManager.GetString("DESCRIPTION", resourceCulture);
            }
        }
        
        public static string TOTAL {
            get {
                return ResourceManager.GetString("TOTAL", resourceCulture);
            }
        }
        
        public static string DATE {
            get {
                return ResourceManager.GetString("DATE", resourceCulture);
            }
        }
        
        public static string VMP_MOVEMENTS_NOT_FOUND {
            get {
                return ResourceManager.GetString("VMP_MOVEMENTS_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string MILANO_CARD {
            get {
                return ResourceManager.GetString("MILANO_CARD", resourceCulture);
            }
        }
        
        public static string MILANO_CARD_MSG {
            get {
                return ResourceManager.GetString("MILANO_CARD_MSG", resourceCulture);
            }
        }
        
        public static string FT_EXPIRATION_DATE {
            get {
                return ResourceManager.GetString("FT_EXPIRATION_DATE", resourceCulture);
            }
        }
        
        public static string VMP_UNLIMITED {
            get {
                return ResourceManager.GetString("VMP_UNLIMITED", resourceCulture);
            }
        }
        
        public static string SHOP_OPENING_HOURS {
            get {
                return ResourceManager.GetString("SHOP_OPENING_HOURS", resourceCulture);
            }
        }
        
        public static string SHOP_WHERE {
            get {
                return ResourceManager.GetString("SHOP_WHERE", resourceCulture);
            }
        }
        
        public static string SHOP_TERMINAL {
            get {
                return ResourceManager.GetString("SHOP_TERMINAL", resourceCulture);
            }
        }
        
        public static string SHOP_FLOOR {
            get {
                return ResourceManager.GetString("SHOP_FLOOR", resourceCulture);
            }
        }
        
        public static string SHOP_LOCATION {
            get {
                return ResourceManager.GetString("SHOP_LOCATION", resourceCulture);
            }
        }
        
        public static string SHOP_BOARDING_AREA {
            get {
                return ResourceManager.GetString("SHOP_BOARDING_AREA", resourceCulture);
            }
        }
        
        public static string SHOP_DESCRIPTION {
            get {
                return ResourceManager.GetString("SHOP_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string VMP_YOUR_CARD {
            get {
                return ResourceManager.GetString("VMP_YOUR_CARD", resourceCulture);
            }
        }
        
        public static string SHOW_MAP {
            get {
                return ResourceManager.GetString("SHOW_MAP", resourceCulture);
            }
        }
        
        public static string REPO_PUSH_TITLE {
            get {
                return ResourceManager.GetString("REPO_PUSH_TITLE", resourceCulture);
            }
        }
        
        public static string REPO_PUSH_NO_ITEMS {
            get {
                return ResourceManager.GetString("REPO_PUSH_NO_ITEMS", resourceCulture);
            }
        }
        
        public static string PRM_APPOINTMENT_EXPIRED {
            get {
                return ResourceManager.GetString("PRM_APPOINTMENT_EXPIRED", resourceCulture);
            }
        }
        
        public static string NOTIFICATION_LIST_DELETE_ITEM {
            get {
                return ResourceManager.GetString("NOTIFICATION_LIST_DELETE_ITEM", resourceCulture);
            }
        }
        
        public static string BLE_CHANNEL {
            get {
                return ResourceManager.GetString("BLE_CHANNEL", resourceCulture);
            }
        }
        
        public static string BLE_CHANNEL_DESCRIPTION {
            get {
                return ResourceManager.GetString("BLE_CHANNEL_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string BLE_SERVICE_INFO {
            get {
                return ResourceManager.GetString("BLE_SERVICE_INFO", resourceCulture);
            }
        }
        
        public static string LOREM_IPSUM {
            get {
                return ResourceManager.GetString("LOREM_IPSUM", resourceCulture);
            }
        }
        
        public static string NOTIFICATION_LABEL {
            get {
                return ResourceManager.GetString("NOTIFICATION_LABEL", resourceCulture);
            }
        }
        
        public static string QL_NOTIF_MANY {
            get {
                return ResourceManager.GetString("QL_NOTIF_MANY", resourceCulture);
            }
        }
        
        public static string QL_NOTIF_NONE {
            get {
                return ResourceManager.GetString("QL_NOTIF_NONE", resourceCulture);
            }
        }
        
        public static string QL_NOTIF_ONE {
            get {
                return ResourceManager.GetString("QL_NOTIF_ONE", resourceCulture);
            }
        }
        
        public static string QL_TRACKING_MANY {
            get {
                return ResourceManager.GetString("QL_TRACKING_MANY", resourceCulture);
            }
        }
        
        public static string QL_TRACKING_ONE {
            get {
                return ResourceManager.GetString("QL_TRACKING_ONE", resourceCulture);
            }
        }

        public static string C5_VMP_CONSENTS_ERROR {
            get {
                return ResourceManager.GetString("C5_VMP_CONSENTS_ERROR", resourceCulture);
            }
        }

        public static string UNREGISTER
        {
            get { return ResourceManager.GetString("UNREGISTER", resourceCulture); }
        }

        public static string PRM_CONSENSO
        {
            get { return ResourceManager.GetString("PRM_CONSENSO", resourceCulture); }
        }

        public static string ERR_REQUIRED_CONSENS_FLAG
        {
            get { return ResourceManager.GetString("ERR_REQUIRED_CONSENS_FLAG", resourceCulture); }
        }

        public static string MIUI_ADD_APP
        {
            get { return ResourceManager.GetString("MIUI_ADD_APP", resourceCulture); }
        }

        public static string MIUI_INFO_BOX
        {
            get { return ResourceManager.GetString("MIUI_INFO_BOX", resourceCulture); }
        }

        public static string MIUI_SETTINGS_GO
        {
            get { return ResourceManager.GetString("MIUI_SETTINGS_GO", resourceCulture); }
        }

        public static string TRACK_FLIGHT
        {
            get { return ResourceManager.GetString("TRACK_FLIGHT", resourceCulture); }
        }

        public static string URL_FROM_TO
        {
            get { return ResourceManager.GetString("URL_FROM_TO", resourceCulture); }
        }

        public static string SHOP_OPENED
        {
            get { return ResourceManager.GetString("SHOP_OPENED", resourceCulture); }
        }

        public static string SHOP_FUTURE_CLOSING
        {
            get { return ResourceManager.GetString("SHOP_FUTURE_CLOSING", resourceCulture); }
        }

        public static string SHOP_CLOSED
        {
            get { return ResourceManager.GetString("SHOP_CLOSED", resourceCulture); }
        }

        public static string FLIGHT_GO_TO_GATE
        {
            get { return ResourceManager.GetString("FLIGHT_GO_TO_GATE", resourceCulture); }
        }

        public static string SHOP_GO_TO
        {
            get { return ResourceManager.GetString("SHOP_GO_TO", resourceCulture); }
        }

        public static string HOMEPAGE_BANNER_RESUME_NAVIGATION
        {
            get { return ResourceManager.GetString("HOMEPAGE_BANNER_RESUME_NAVIGATION", resourceCulture); }
        }

        public static string INDOOR_BETA_TITLE
        {
            get { return ResourceManager.GetString("INDOOR_BETA_TITLE", resourceCulture); }
        }

        public static string INDOOR_BETA_MESSAGE2
        {
            get { return ResourceManager.GetString("INDOOR_BETA_MESSAGE2", resourceCulture); }
        }

        public static string INDOOR_BETA_MESSAGE
        {
            get { return ResourceManager.GetString("INDOOR_BETA_MESSAGE", resourceCulture); }
        }

        public static string INDOOR_BETA_DISCLAIMER
        {
            get { return ResourceManager.GetString("INDOOR_BETA_DISCLAIMER", resourceCulture); }
        }

        public static string INDOOR_BETA_PLACEHOLDER
        {
            get { return ResourceManager.GetString("INDOOR_BETA_PLACEHOLDER", resourceCulture); }
        }

        public static string INDOOR_BETA_DO_NOT_SHOW
        {
            get { return ResourceManager.GetString("INDOOR_BETA_DO_NOT_SHOW", resourceCulture); }
        }

        public static string INDOOR_BETA_FEEDBACK_SEND
        {
            get { return ResourceManager.GetString("INDOOR_BETA_FEEDBACK_SEND", resourceCulture); }
        }

        public static string INDOOR_BETA_FEEDBACK_NOT_NOW
        {
            get { return ResourceManager.GetString("INDOOR_BETA_FEEDBACK_NOT_NOW", resourceCulture); }
        }

        public static string INDOOR_BETA_LOADING_MESSAGE
        {
            get { return ResourceManager.GetString("INDOOR_BETA_LOADING_MESSAGE", resourceCulture); }
        }

        public static string INDOOR_MISSING_PERMISSION_MESSAGE
        {
            get { return ResourceManager.GetString("INDOOR_MISSING_PERMISSION_MESSAGE", resourceCulture); }
        }

        public static string INDOOR_MISSING_PERMISSION_TITLE
        {
            get { return ResourceManager.GetString("INDOOR_MISSING_PERMISSION_TITLE", resourceCulture); }
        }

        public static string INDOOR_NAVIGATION_START_MESSAGE
        {
            get { return ResourceManager.GetString("INDOOR_NAVIGATION_START_MESSAGE", resourceCulture); }
        }

        public static string INDOOR_NAVIGATION_START_TITLE
        {
            get { return ResourceManager.GetString("INDOOR_NAVIGATION_START_TITLE", resourceCulture); }

        }
    }
}
