// Stand-in for Unity IAP's UnityEngine.Purchasing.Extension (the store cannot be had here): the module interface.
namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}
