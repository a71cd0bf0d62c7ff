// Stand-in for the host framework's products namespace (robotManager is not here): the parts
// import it and use nothing from it.
namespace robotManager.Products
{
    public class Product
    {
    }
}
