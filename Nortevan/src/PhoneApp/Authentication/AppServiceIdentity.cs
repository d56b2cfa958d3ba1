/*
 * JSON-mapped identity record whose attributes bind snake_case keys such as id_token and
 * user_claims to the C# properties, with each claim read as a type and value pair from the short
 * keys typ and val.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Nortevan.PhoneApp.Authentication
{
    public class AppServiceIdentity
    {
        [JsonProperty(PropertyName = "id_token")]
        public string IdToken { get; set; }
        [JsonProperty(PropertyName = "provider_name")]
        public string ProviderName { get; set; }
        [JsonProperty(PropertyName = "user_id")]
        public string UserId { get; set; }
        [JsonProperty(PropertyName = "user_claims")]
        public List<UserClaim> UserClaims { get; set; }
    }

    public class UserClaim
    {
        /// <summary>
        /// The JSON key names come from the attributes, so renaming these C# properties leaves the
        /// serialized format unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "typ")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "val")]
        public string Value { get; set; }
    }
}
