/*
 * Wraps a service result of type T together with error fields; setting CodeError also fills
 * Message from Error.getErrorMessage, and setMessage fills Message and MessageError together.
 */
using Newtonsoft.Json;
using BrateFen.Services;

namespace BrateFen.Models
{
    public class Response<T>
    {
        private string codeError;

        public bool Error { get; set; }
        public string MessageError { get; set; }
        public string Message { get; private set; }
        public bool isLocal = false;

        public string CodeError
        {
            get { return codeError; }
            // Message is changed only here or in setMessage, so whichever of the two runs last
            // decides its value; this setter leaves MessageError as it was.
            set
            {
                codeError = value;
                this.Message = BrateFen.Services.Error.getErrorMessage(codeError);
            }
        }

        public T Value { get; set; }

        public void setMessage(string message)
        {
            this.Message = message;
            this.MessageError = message;
        }
    }
}
