/*
 * Purchase is one order with its id, dates, product type, descriptions, quantity, PIN, barcode
 * link and terminal; MyPurchases groups orders into active and history lists, the same split
 * MyFlights uses for flights.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrateFen.Models
{
    public class Purchase
    {
        [JsonProperty("order_id")]
        public int OrderId { get; set; }

        /// <summary>
        /// Every date here, including check-in, check-out and expiration, stays a string as sent,
        /// so comparing or sorting dates needs parsing first.
        /// </summary>
        [JsonProperty("order_date")]
        public string OrderDate { get; set; }

        [JsonProperty("product_type")]
        public string ProductType { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("short_description")]
        public string ShortDescription { get; set; }

        [JsonProperty("checkin_date")]
        public string CheckinDate { get; set; }

        [JsonProperty("checkout_date")]
        public string CheckoutDate { get; set; }

        [JsonProperty("expiration_date")]
        public string ExpirationDate { get; set; }

        /// <summary>
        /// An int, so a missing qty key reads as zero.
        /// </summary>
        [JsonProperty("qty")]
        public int Qty { get; set; }

        [JsonProperty("pin")]
        public string Pin { get; set; }

        [JsonProperty("barcodeUrl")]
        public string BarcodeUrl { get; set; }

        [JsonProperty("terminal")]
        public string Terminal { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("eticketDesc")]
        public string EticketDesc { get; set; }
    }

    public class MyPurchases
    {
        [JsonProperty("active")]
        public List<Purchase> Active { get; set; }

        [JsonProperty("history")]
        public List<Purchase> History { get; set; }
    }
}
