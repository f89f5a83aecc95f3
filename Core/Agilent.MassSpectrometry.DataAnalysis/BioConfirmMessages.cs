using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// BioApp has added the logger infrastrure for BioConfirm application and hence
    /// should have User messages and high availability Engineering messages defined at
    /// the place of reference for a BioApp function. This API calls are in package so 
    /// all messages useful to a calling BioApp function is defined here.
    /// This file should have all such User messages and Critical engineering messages.
    /// This file should not have Engineering messages which is less important.
    /// MessageType attribute has been added for all messages in this file.
    /// Please append sfor new messages appropiately - at the end for new messages.
    /// Messages use ApiMessageAssemblyInfo.bMessagesResourceAssembly definition.
    /// Existing Message are being used now.
    /// </summary>
    public enum BioConfirmMessages
    {
        /// <summary>
        /// this occurs when the PSQ file version in SampleProject differs from the expected version
        /// </summary>
        [MessageType(UserMessageType.Error)]
        Incompatible_PSQ_Version,

        /// <summary>
        /// this occurs when a custom modification is not found in the modification dictionary
        /// </summary>
        [MessageType(UserMessageType.Error)]
        Custom_Modification_Not_In_Dictionary,
    }

}
