/*
 * Exposes the Audience Network SDK build version as a fixed string.
 */
using UnityEngine;

namespace AudienceNetwork
{
    public class SdkVersion
    {
        ///<summary>Build version.</summary>
        public static string Build { get { return "4.11.0"; } }
    }
}
