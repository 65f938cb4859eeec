/*
 * Declares two matching gender enums, one global and one in GoogleMobileAds.Api, with the same
 * three values in the same order.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public enum Genders
{
    UNKNOW,
    MALE,
    FEMALE,
}

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }
}
