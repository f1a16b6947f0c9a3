/*
 * Declares a two-value request marker whose default, None, is zero.
 */
using Newtonsoft.Json;

namespace TordeLin
{
    public enum RequestId
    {
        None,
        Request    
    }
}
