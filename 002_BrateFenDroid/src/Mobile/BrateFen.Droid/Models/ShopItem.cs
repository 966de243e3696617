/*
 * Newtonsoft-mapped data shapes for many separate calls, covering shops, time, maps, FAQs, mail
 * and recall requests, passwords, the quick menu, flight schedules, credit movements and gates.
 * Most classes stand alone. The nesting that matters runs from ShopsListResponse through ShopsList
 * to ShopItem, and from ShopsDetailsResponse through ShopsDetails to TypeDescr, OpeningDay, Firme,
 * ServiceCategory and Images. Wrapper classes such as MapsImgResponse, FaqResponse and
 * VMPCreditMovementsResponse exist only to match an outer JSON key. Dates and times are kept as
 * strings throughout, so no format is checked when a payload is read.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BrateFen.Models
{
    /// <summary>
    /// One entry of a terminal's items list. Id is a long, so a numeric id beyond int range still
    /// reads, while a non-numeric id fails deserialization.
    /// </summary>
    public class ShopItem
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("floor")]
        public string Floor { get; set; }

        [JsonProperty("floordescr")]
        public string FloorDescr { get; set; }


        [JsonProperty("logo")]
        public string Logo { get; set; }
    }

    /// <summary>
    /// Groups shop entries under one terminal. The attribute binds terminal_desc to TerminalDescr,
    /// so the C# name can change freely as long as the attribute keeps the key.
    /// </summary>
    public class ShopsList
    {
        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        [JsonProperty("terminal_desc")]
        public string TerminalDescr { get; set; }

        [JsonProperty("items")]
        public List<ShopItem> ShopItems { get; set; }
    }

    /// <summary>
    /// Wrapper matching the outer terminals key. A payload without that key leaves ShopsList null.
    /// </summary>
    public class ShopsListResponse
    {
        [JsonProperty("terminals")]
        public List<ShopsList> ShopsList { get; set; }
    }

    /// <summary>
    /// Full record for one shop, read from the shopDetails key. Its scalar fields are strings
    /// except Id and VMP. Each of the five TypeDescr fields holds a type/descr pair and is null
    /// when its key is absent.
    /// </summary>
    public class ShopsDetails
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("date_insert")]
        public string DateInsert { get; set; }

        [JsonProperty("lang")]
        public string Lang { get; set; }

        [JsonProperty("objectid")]
        public string Objectid { get; set; }

        [JsonProperty("airport")]
        public string Airport { get; set; }

        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        [JsonProperty("terminal_desc")]
        public string TerminalDescr { get; set; }

        [JsonProperty("floor")]
        public string Floor { get; set; }

        [JsonProperty("floordescr")]
        public string FloorDescr { get; set; }

        /// <summary>
        /// VMP is a non-nullable bool, so a missing key reads as false and a JSON null fails
        /// deserialization under default settings.
        /// </summary>
        [JsonProperty("VMP")]
        public bool VMP { get; set; }

        [JsonProperty("shortdescr")]
        public string Shortdescr { get; set; }

        [JsonProperty("longdescr")]
        public string Longdescr { get; set; }

        [JsonProperty("logo")]
        public string Logo { get; set; }

        [JsonProperty("url_map")]
        public string UrlMap { get; set; }

        [JsonProperty("web")]
        public string Web { get; set; }

        [JsonProperty("nota")]
        public string Nota { get; set; }

        [JsonProperty("access")]
        public TypeDescr Access { get; set; }

        [JsonProperty("parte_edificio")]
        public TypeDescr ParteEdificio { get; set; }

        [JsonProperty("macro_zona")]
        public TypeDescr MacroZona { get; set; }

        [JsonProperty("zona_schengen")]
        public TypeDescr ZonaSchengen { get; set; }

        [JsonProperty("zona_spec")]
        public TypeDescr ZonaSpec { get; set; }

        /// <summary>
        /// The four list fields stay null, not empty, when their keys are missing, so loops over
        /// them need a null check first.
        /// </summary>
        [JsonProperty("openingDays")]
        public List<OpeningDay> OpeningDays { get; set; }

        [JsonProperty("firme")]
        public List<Firme> Firme { get; set; }

        [JsonProperty("service_category")]
        public List<ServiceCategory> ServiceCategory { get; set; }

        [JsonProperty("images")]
        public List<Images> Images { get; set; }
    }

    public class ShopsDetailsResponse
    {
        [JsonProperty("shopDetails")]
        public ShopsDetails ShopsDetails { get; set; }
    }

    /// <summary>
    /// Reused by five ShopsDetails fields. Each instance pairs a type code with its descr text.
    /// </summary>
    public class TypeDescr
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("descr")]
        public string Descr { get; set; }
    }

    public class OpeningDay
    {
        [JsonProperty("days")]
        public string Days { get; set; }

        [JsonProperty("close")]
        public string Close { get; set; }

        [JsonProperty("open")]
        public string Open { get; set; }
    }

    public class Firme
    {
        /// <summary>
        /// Firma is numeric while the other fields are text. The logo key fills LogoFirma, the one
        /// property here whose name is not simply its key with a capital first letter.
        /// </summary>
        [JsonProperty("firma")]
        public Int32 Firma { get; set; }

        [JsonProperty("nomeFirma")]
        public string NomeFirma { get; set; }

        [JsonProperty("descrFirma")]
        public string DescrFirma { get; set; }

        [JsonProperty("logo")]
        public string LogoFirma { get; set; }
    }

    public class ServiceCategory
    {
        /// <summary>
        /// This property cannot be called ServiceCategory, since a member may not share its
        /// enclosing type's name. The attribute still keeps the JSON key service_category.
        /// </summary>
        [JsonProperty("service_category")]
        public string ServCategory { get; set; }

        [JsonProperty("service_subcategory")]
        public string ServiceSubcategory { get; set; }

        [JsonProperty("service_group")]
        public string ServiceGroup { get; set; }

        [JsonProperty("category_descr")]
        public string CategoryDescr { get; set; }

        [JsonProperty("subcategory_descr")]
        public string SubcategoryDescr { get; set; }

        [JsonProperty("group_descr")]
        public string GroupDescr { get; set; }
    }

    public class Images
    {
        [JsonProperty("image")]
        public string Image { get; set; }
    }

    public class TimeResponse
    {
        [JsonProperty("time")]
        public string Time { get; set; }
        [JsonProperty("airport")]
        public string Airport { get; set; }
        [JsonProperty("lang")]
        public string Lang { get; set; }
    }

    public class Map
    {
        [JsonProperty("label")]
        public string label { get; set; }
        [JsonProperty("map")]
        public string map { get; set; }
    }

    /// <summary>
    /// maps holds label/map pairs, and Json.NET fills the List in the order the JSON array gives
    /// them.
    /// </summary>
    public class MapsImg
    {
        [JsonProperty("airport")]
        public string airport { get; set; }
        [JsonProperty("terminal")]
        public string terminal { get; set; }
        [JsonProperty("lang")]
        public string lang { get; set; }
        [JsonProperty("maps")]
        public List<Map> maps { get; set; }
    }

    public class MapsImgResponse
    {
        [JsonProperty("mapsImg")]
        public MapsImg mapsImg { get; set; }
    }

    public class RecallRequest
    {
        [JsonProperty("userId")]
        public string userId { get; set; }
        [JsonProperty("mail")]
        public string mail { get; set; }
        [JsonProperty("phoneNumber")]
        public string phoneNumber { get; set; }
        [JsonProperty("hours")]
        public string hours { get; set; }
    }

    /// <summary>
    /// Same shape as AppProperties, so the same label/value JSON can be read into either class.
    /// </summary>
    public class Properties
    {
        [JsonProperty("label")]
        public string Label { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class MailRequest
    {
        [JsonProperty("userId")]
        public string userId { get; set; }
        [JsonProperty("type")]
        public string type { get; set; }
        [JsonProperty("areaCode")]
        public string areaCode { get; set; }
        [JsonProperty("area")]
        public string area { get; set; }
        [JsonProperty("subjectCode")]
        public string subjectCode { get; set; }
        [JsonProperty("subject")]
        public string subject { get; set; }
        [JsonProperty("text")]
        public string text { get; set; }
    }

    public class AppProperties
    {
        [JsonProperty("label")]
        public string Label { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class InsertTokenRequest
    {
        [JsonProperty("userId")]
        public string userId { get; set; }
        [JsonProperty("deviceToken")]
        public string deviceToken { get; set; }
    }

    /// <summary>
    /// Every field except Id is held as a string, so GW_Port and the addresses are not checked as
    /// numbers on read.
    /// </summary>
    public class WiFiUser
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("domain")]
        public string Domain { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("logout_url")]
        public string LogoutUrl { get; set; }

        [JsonProperty("lLanguage")]
        public string Language { get; set; }

        [JsonProperty("ip")]
        public string Ip { get; set; }

        [JsonProperty("mac")]
        public string Mac { get; set; }

        [JsonProperty("GW_Id")]
        public string GW_Id { get; set; }

        [JsonProperty("GW_Address")]
        public string GW_Address { get; set; }

        [JsonProperty("GW_Port")]
        public string GW_Port { get; set; }
    }

    public class Faq
    {
        [JsonProperty("question")]
        public string question { get; set; }
        [JsonProperty("answer")]
        public string answer { get; set; }
    }

    public class FaqResponse
    {
        [JsonProperty("faqs")]
        public List<Faq> faqs { get; set; }
    }

    /// <summary>
    /// Json is a string, so any JSON placed in it is sent escaped inside the outer object. For
    /// example, a Json of {"a":1} goes out as {"json":"{\"a\":1}"} and has to be parsed a second
    /// time on the other side.
    /// </summary>
    public class AppLogsReq
    {
        [JsonProperty("json")]
        public string Json { get; set; }
    }

    public class RateAppRequest
    {
        [JsonProperty("response")]
        public string Response { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    public class RegisterTouchIdRequest
    {
        [JsonProperty("userId")]
        public string userId { get; set; }
        [JsonProperty("deviceToken")]
        public string deviceToken { get; set; }
        [JsonProperty("active")]
        public bool active { get; set; }
    }

    public class LoginWithTouchRequest
    {
        [JsonProperty("userId")]
        public string userId { get; set; }
        [JsonProperty("deviceToken")]
        public string deviceToken { get; set; }
        [JsonProperty("showProfile")]
        public bool showProfile { get; set; }
    }


    public class MwError
    {
        [JsonProperty("code")]
        public string code { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }
    }

    /// <summary>
    /// MiddlewareException declares no base class, so it is an ordinary data object read from an
    /// error payload and cannot be thrown. Both code and message are strings.
    /// </summary>
    public class MiddlewareException
    {
        [JsonProperty("error")]
        public MwError error { get; set; }
    }

    public class ModifyPwdRequest
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("currentPwd")]
        public string CurrentPwd { get; set; }

        [JsonProperty("newPwd")]
        public string NewPwd { get; set; }

        [JsonProperty("confirmNewPwd")]
        public string ConfirmNewPwd { get; set; }
    }

    public class ModifyPwdResponse
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        /// <summary>
        /// One response carries two tokens, and token_eshop fills TokenEshop.
        /// </summary>
        [JsonProperty("token_eshop")]
        public string TokenEshop { get; set; }
    }

    public class CheckModifyPwdRequest
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }
    }

    public class QuickMenuRequest
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }
    }

    /// <summary>
    /// Keys differ from property names here: trackedFlights fills Flights, chatMsgs fills
    /// ChatUpdateNum and purchases fills PurchaseUpdateNum. Both counts are ints, so a missing key
    /// reads as 0.
    /// </summary>
    public class QuickMenu
    {
        [JsonProperty("trackedFlights")]
        public List<QMFlight> Flights { get; set; }

        [JsonProperty("chatMsgs")]
        public int ChatUpdateNum { get; set; }

        [JsonProperty("purchases")]
        public int PurchaseUpdateNum { get; set; }
    }

    public class QMFlight
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("trackingState")]
        public string TrackingState { get; set; }

        [JsonProperty("flightId")]
        public int FlightId { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("flightType")]
        public string FlightType { get; set; }

        [JsonProperty("schedAirport")]
        public string SchedAirport { get; set; }

        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        [JsonProperty("airport")]
        public string Airport { get; set; }

        [JsonProperty("schedule")]
        public string Schedule { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("statusCode")]
        public string StatusCode { get; set; }
    }

    public class FlightsScheduled
    {
        /// <summary>
        /// Static, so Json.NET neither writes nor reads it. It is one shared text constant, not
        /// part of any payload.
        /// </summary>
        public static readonly string CACHE_KEY = "FlightSchedule";

        [JsonProperty("date")]
        public string date { get; set; }

        /// <summary>
        /// The JSON keys arrivals and departures fill arrivalFlights and departureFlights.
        /// </summary>
        [JsonProperty("arrivals")]
        public List<FlightScheduled> arrivalFlights { get; set; }

        [JsonProperty("departures")]
        public List<FlightScheduled> departureFlights { get; set; }
    }

    public class VMPCreditMovementsResponse
    {
        [JsonProperty("VmpPurchases")]
        public VMPCreditMovements VMPCreditMovements { get; set; }
    }

    public class VMPCreditMovements
    {
        /// <summary>
        /// elements is a separate count in the payload. Nothing here ties it to Movements.Count, so
        /// the two can differ.
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("elements")]
        public int Elements { get; set; }

        [JsonProperty("movements")]
        public List<VMPCreditMovement> Movements { get; set; }
    }

    public class VMPCreditMovement
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>
        /// total is a double, so amounts can carry binary rounding; for example, 0.1 + 0.2 gives
        /// 0.30000000000000004. points is an int.
        /// </summary>
        [JsonProperty("total")]
        public double Total { get; set; }

        [JsonProperty("points")]
        public int Points { get; set; }
    }

    public class GateNorvaLinResponse
    {
        [JsonProperty("gates")]
        public List<GateNorvaLin> Gates { get; set; }
    }

    public class GateNorvaLin
    {
        [JsonProperty("gateId")]
        public string GateId { get; set; }

        /// <summary>
        /// The JSON key neoId fills NorvalinId as a long, while GateId stays a string.
        /// </summary>
        [JsonProperty("neoId")]
        public long NorvalinId { get; set; }
    }
}
