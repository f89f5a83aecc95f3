using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Xunit;

namespace Tests
{
    // The UI library (027): message boxes, host dialogs, plots.
    public class UiBaseTests
    {
        [Fact]
        public void DisplayUserMessageShowsTheMessageText()
        {
            UserMessage message = new UserMessage(typeof(DACoreUIMessages).Assembly, ProgramModule.DACore, DACoreUIMessages.NoDataErrorMsg, "sample.d");
            Assert.Contains("sample.d", message.Message);

            List<string> shown = WindowDriver.Dialogs(null, delegate { DisplayUserMessage.Show(message); });

            Assert.Equal(new[] { message.Message }, shown.ToArray());
        }
    }
}
