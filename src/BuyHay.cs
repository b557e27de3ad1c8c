/// <summary>
/// The price bubble that the hay button opens: a Letter bubble with its own sell-cheese button.
/// </summary>
public class BuyHay : Letter
{
}
