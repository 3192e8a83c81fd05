/*
 * Holds one request's type, element-or-category name and count, all as strings.
 */
using UnityEngine;

public class RequestClass {
    public string ReqType;
    public string EleorCata;
    public string Num;
}
