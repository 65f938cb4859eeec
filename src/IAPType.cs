/*
 * Lists the in-app purchase backends to choose from; None comes first, so it is the default value.
 */
using UnityEngine;

public enum IAPTYPE
{
    None,
    GoogleAndIos,
    AiBei
}
