namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Names and web addresses of a product as App hands them out (App.ServiceProductInfo for the
    /// cloud service, App.CommInfo for the product's own pages). An empty address means the page
    /// is not available; Urls then gives an empty link, which FileManager.OpenUrl does not open.
    /// </summary>
    public class ProductInfo
    {
        public string Name { get; set; } = "";

        public string ProductUrl { get; set; } = "";

        public string StoreUrl { get; set; } = "";

        public string SupportUrl { get; set; } = "";

        public string ForumUrl { get; set; } = "";
    }
}
