/// <summary>
/// Holds four string values (id, price, name, description), all set by one constructor whose
/// parameters run id, price, name, description.
/// </summary>
public class IAPProviderData {
    public string price;
    public string id;
    public string description;
    public string name;

    public IAPProviderData(string id, string price, string name, string description) {
        this.id = id;
        this.price = price;
        this.name = name;
        this.description = description;
    }
}
