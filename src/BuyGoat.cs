/// <summary>
/// The price bubble that the goat button opens: a Letter bubble with its own sell-cheese button.
/// </summary>
public class BuyGoat : Letter
{
}
