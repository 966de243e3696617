/*
 * A lazily created shared entry point that passes indoor feedback to a WSIndoorReview client and
 * returns its string reply. That reply is either the server's response or an exception message.
 */
using System;
using System.Threading.Tasks;

namespace BrateFen.Services.IndoorReviewService
{
    public class IndoorReviewControl
    {
        private static IndoorReviewControl instance;

        public static IndoorReviewControl Shared
        {
            get
            {
                if (instance == null)
                    instance = new IndoorReviewControl();
                return instance;
            }
        }

        /// <summary>
        /// Creates a new client on every call, so nothing is kept between calls.
        /// </summary>
        public async Task<string> SendIndoorFeedback(string uuid, string message, int rating, DeviceInfo deviceInfo, IndoorTrip trip)
        {
            WSIndoorReview indoorReviewService = new WSIndoorReview();
            string response = await indoorReviewService.SendFeedback(uuid, message, rating, deviceInfo, trip);
            return response;
        }


    }
}
