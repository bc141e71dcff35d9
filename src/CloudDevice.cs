/// <summary>
/// Device record serialized under the keys "_id" and "pushEnabled"; new instances start with push
/// enabled.
/// </summary>
public class CloudDevice {
    
    public CloudDevice() {
        this.PushEnabled = true;
    }
    
    [JsonSerializable("_id")]
    public string CloudId { get; private set; }
    
    [JsonSerializable("pushEnabled")]
    public bool PushEnabled { get; set; }
}
