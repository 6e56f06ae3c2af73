namespace BrabeZa
{
    /// <summary>
    /// Values are not sequential: 2 and 12 are unused and ChannelDispatcher is 8.
    /// </summary>
    public enum ImageList
    {
        Operation = 0,
        ServiceDesc = 1,
        ChannelDispatcher = 8,
        Contract = 3,
        Endpoint = 4,
        Body = 5,
        Message = 6,
        Properties = 7,
        Headers = 9,
        Messages = 10,
        CloseFolder = 11,
        DispatchRuntime = 13
        
    }
}
