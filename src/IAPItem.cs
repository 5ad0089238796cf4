/*
 * Serializable product record; AdvertiseShop matches its productID against goods PayCode.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

[System.Serializable]
public class IAPItem
{
    public string productID;
    public ProductType productType;
    public int value;
    public float price;
}
