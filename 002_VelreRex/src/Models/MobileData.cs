/*
 * Holds one mobile number together with its integer contact and status codes and a text status.
 */
using System;

namespace Models
{
    public class MobileData
    {
        public int ContactStaus { get; set; }
        public int StatusCode { get; set; }
        public string MobileNumber { get; set; }
        public String NumberStatus { get; set; }
    }
}
