/// <summary>
/// A top sold in the shop.
/// </summary>
public class SpinnerProduct
{
    public enum SpinnerType
    {
    }
}
