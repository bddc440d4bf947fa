/*
 * Base model carrying an error code, a message, user fields and an untyped extra payload, which
 * derived models such as FileUploadInfo inherit.
 */
using System;

namespace M.Common
{
    public class BaseModel
    {
        /// <summary>
        /// New instances start with the code "00" until it is set.
        /// </summary>
        private string errorCode = "00";
        public string ErrorCode
        {
            get
            {
                return this.errorCode;
            }
            set
            {
                this.errorCode = value;
            }
        }
        public string Message { get; set; }
        public int UserId { get; set; }
        public String LoginName { get; set; }
        public Boolean IsAdmin { get; set; }
        public object appendData { get; set; }
    }
}
