/// <summary>
/// Holds a title, a message, an attached item's icon id, count and name, and expiration and
/// acquisition dates kept as strings. It has no behavior of its own.
/// </summary>
public class PostDataa {
    public string title { get; set; }
    public string message { get; set; }
    public int attachItemIconId { get; set; }
    public int attachItemCount { get; set; }
    public string attachItemName { get; set; }
    public string expirationDate { get; set; }
    public string acquisitionDate { get; set; }

    public PostDataa() {

    }
}
