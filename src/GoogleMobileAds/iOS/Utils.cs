/*
 * Turns a managed AdRequest into a native iOS ad request handle through Externs calls and returns
 * that pointer to the caller.
 */
using System;
using System.Collections.Generic;

using AOT;
using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.iOS
{
    internal class Utils
    {
        public static IntPtr BuildAdRequest(AdRequest request)
        {
            IntPtr adRequestPtr = Externs.GADUCreateRequest();
            // Keywords and test devices are added one call per entry, in collection order.
            foreach (string keyword in request.Keywords)
            {
                Externs.GADUAddKeyword(adRequestPtr, keyword);
            }
            foreach (string testDevice in request.TestDevices)
            {
                Externs.GADUAddTestDevice(adRequestPtr, testDevice);
            }
            // Optional fields are sent only when set. The birthday is passed as separate year,
            // month and day values, and the gender as its integer value.
            if (request.Birthday != null)
            {
                DateTime birthday = (DateTime)request.Birthday;
                Externs.GADUSetBirthday(adRequestPtr, birthday.Year, birthday.Month, birthday.Day);
            }
            if (request.Gender != null)
            {
                Externs.GADUSetGender(adRequestPtr, (int)request.Gender);
            }
            if (request.TagForChildDirectedTreatment != null)
            {
                Externs.GADUTagForChildDirectedTreatment(adRequestPtr,
                                                         (bool)request.TagForChildDirectedTreatment);
            }
            foreach (KeyValuePair<string, string> entry in request.Extras)
            {
                Externs.GADUSetExtra(adRequestPtr, entry.Key, entry.Value);
            }
            // The request agent identifier is set last, after all caller-supplied settings.
            Externs.GADUSetRequestAgent(adRequestPtr, "unity-3.0.5");
            return adRequestPtr;
        }
    }
}
