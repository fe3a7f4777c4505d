using System.ComponentModel;

namespace VALLEMEX.WebParts.MediaPlayer
{
    #region Delivery Methods

    /// <summary>
    /// AdaptiveStreaming has value 0, so it is the default value of this enum, not NotSpecified.
    /// </summary>
    public enum DeliveryMethod
    {
        [Description("Adaptive Smooth Streaming")]
        AdaptiveStreaming,
        [Description("Progressive Streaming")]
        ProgressiveStreaming,  
      
        [Description("Streaming")]
        Streaming,
                 
        [Description("Unkown")]
        NotSpecified
    }
    #endregion
}
