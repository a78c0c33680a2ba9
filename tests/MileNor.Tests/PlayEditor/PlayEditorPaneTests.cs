using System.Windows.Forms;
using MileNor.Core.Controls;
using MileNor.PlayEditor.Pages;
using Xunit;

namespace MileNor.Tests.PlayEditor
{
    public class PlayEditorPaneTests
    {
        /// <summary>The play editor pane's view and the play data pane's page build from their .resx, as the task panes create them.</summary>
        [Fact]
        public void PaneViewsFindTheirResources()
        {
            using (var form = new Form())
            using (var views = new MultiViewControl())
            {
                var editor = new PlayEditorPage(views) { Dock = DockStyle.Fill };
                var playData = new PlayDataPage();
                form.Controls.Add(editor);
                form.Controls.Add(playData);
                form.CreateControl();

                Assert.Equal(3, ((DevExpress.XtraTab.XtraTabControl)editor.Controls[0]).TabPages.Count);
            }
        }
    }
}
