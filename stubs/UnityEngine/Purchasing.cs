// Stand-in for the Unity IAP package (UnityEngine.Purchasing): the product types.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
}
