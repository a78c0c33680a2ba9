using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MileNor.Core;
using MileNor.Core.Extensions;
using MileNor.Integrations.Core.LibraryItems;
using MileNor.Playbook.Core.Controllers;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.LibraryItems;
using MileNor.Playbook.Core.Models;
using MileNor.Playbook.Core.Services;
using MileNor.Playbook.Core.Template;
using Xunit;

namespace MileNor.Tests.PlaybookCore
{
    public class TemplateTests
    {
        // A3 Templates: the group that the template editor adds to a slide is read back as a slot;
        // a play fills it (picture over the frame, title, number, the play kept on the frame so the
        // slide lists it, the library file left in place) and a clear empties it again.
        [Fact]
        public void EditorGroup_IsASlotThatFillsWithAPlayAndClears()
        {
            using (var deck = new Deck())
            {
                int shapeCount = deck.Slide.Shapes.Count;
                var template = PowerPointTemplate.Initialize(deck.App, deck.App.GetActivePresentationId(), deck.Slide, true);
                var slot = template.GetNextEmptySlot();
                Assert.Equal(2, slot.Index);

                slot.Fill(new ImageItem(deck.Play), new FillOptions(), 7);

                Assert.True(template.IsFull);
                Assert.Equal(shapeCount + 1, deck.Slide.Shapes.Count);
                Assert.Equal("Trips Right", slot.TitleText);
                Assert.Equal("7", deck.Slide.Shapes[slot.Counter].TextFrame.TextRange.Text);
                Assert.Equal(new[] { deck.Play }, PowerPointTemplate.GetTemplateFilenames(deck.Slide));
                Assert.True(File.Exists(deck.Play));

                slot.Clear();

                Assert.False(slot.IsFilled);
                Assert.Equal(shapeCount, deck.Slide.Shapes.Count);
                Assert.Empty(PowerPointTemplate.GetTemplateFilenames(deck.Slide));
                Assert.Same(slot, template.GetNextEmptySlot());
            }
        }

        // A3 Templates, a template frame: a play put through a template file comes back as a new
        // file made from the template's slide, its first slot filled with the play and numbered.
        [Fact]
        public void PlayPutThroughATemplateFile_FillsItsFirstSlot()
        {
            using (var deck = new Deck())
            {
                var templateFile = Path.Combine(Path.GetDirectoryName(deck.Play), "Two Up.pptx");
                deck.App.ActivePresentation.SaveCopyAs(templateFile);
                ITemplateExportService export = new PowerPointTemplateExportService(deck.App);

                var made = export.ItemToTemplate(templateFile, new ImageItem(deck.Play), new FillOptions(), 3);
                try
                {
                    using (var presentation = new Aspose.Slides.Presentation(made))
                    {
                        var slot = AsposeSlidesTemplate.Initialize(presentation.Slides[0]).Slots[2];
                        Assert.True(slot.IsFilled);
                        Assert.Equal(deck.Play, slot.Filename);
                        Assert.Single(presentation.Slides[0].Shapes.OfType<Aspose.Slides.IPictureFrame>());
                        var texts = presentation.Slides[0].Shapes.OfType<Aspose.Slides.IAutoShape>().Select(x => x.TextFrame.Text).ToList();
                        Assert.Contains("Trips Right", texts);
                        Assert.Contains("3", texts);
                    }
                }
                finally
                {
                    File.Delete(made);
                }
            }
        }

        // A4 Drawings: any shape of a filled slot (its frame, its title, the play's picture)
        // selects that slot for Edit, Save Copy or Duplicate, a shape elsewhere on the slide does
        // not; a slot pointed at a copy of its play names the copy, and a play file that is gone
        // cannot be edited.
        [Fact]
        public void SelectedShape_ResolvesItsSlot_AndTheSlotsFile()
        {
            using (var deck = new Deck())
            {
                var slot = deck.FilledSlot();
                var template = PowerPointTemplate.Initialize(deck.App, deck.App.GetActivePresentationId(), deck.Slide);
                var elsewhere = deck.Slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 600, 400, 20, 20);

                Assert.True(template.TryGetSlotForShape(deck.Picture().Name, out var found) && found.Index == slot.Index);
                Assert.True(template.TryGetSlotForShape(slot.Title, out _));
                Assert.False(template.TryGetSlotForShape(elsewhere.Name, out _));

                var copy = Path.Combine(Path.GetDirectoryName(deck.Play), "Trips Right (2).png");
                File.Copy(deck.Play, copy);
                slot.Filename = copy;
                Assert.Equal(new[] { copy }, PowerPointTemplate.GetTemplateFilenames(deck.Slide));
                Assert.True(slot.IsFileValid());
                File.Delete(copy);
                Assert.False(slot.IsFileValid());
            }
        }

        // A5 Refresh: a filled slot takes its play again from the file, in place of the drawing
        // it had (a play edited to twice its width now fills the frame at half the height).
        [Fact]
        public void Refresh_ReplacesTheDrawingWithThePlaysFile()
        {
            using (var deck = new Deck())
            {
                var slot = deck.FilledSlot();
                Assert.Equal(150f, deck.Picture().Height);

                deck.SavePlay(80, 20);
                slot.Refresh(new FillOptions());

                Assert.Equal(75f, deck.Picture().Height);
                Assert.True(slot.IsFilled);
                Assert.Equal(deck.Play, slot.Filename);
            }
        }

        // A6 Flip: each flip turns the slot's play over once more, and a refresh keeps the flips
        // it has.
        [Fact]
        public void Flip_TogglesAndRefreshKeepsIt()
        {
            using (var deck = new Deck())
            {
                var slot = deck.FilledSlot();

                slot.Refresh(new FillOptions(), true, false);
                Assert.True(slot.IsFlippedLos);
                slot.Refresh(new FillOptions(), false, true);
                Assert.True(slot.IsFlippedLos && slot.IsFlippedHash);
                slot.Refresh(new FillOptions(), true, false);
                Assert.False(slot.IsFlippedLos);
                Assert.True(slot.IsFlippedHash);
                Assert.Single(deck.Slide.Shapes.Cast<Shape>(), x => x.Type == MsoShapeType.msoPicture);
            }
        }

        // A7 Catapult drawings: a slot filled with a partner play keeps the play (its id and clips)
        // on the slide, so a refresh rebuilds it from there and the slide lists it as that play.
        [Fact]
        public void PartnerPlay_IsKeptOnTheSlot_AndRefreshedFromIt()
        {
            using (var deck = new Deck())
            {
                var slot = PowerPointTemplate.Initialize(deck.App, deck.App.GetActivePresentationId(), deck.Slide, true).GetNextEmptySlot();
                var play = new VideoInfo { Id = "p7", Name = "2 Trips Right", ViewAngles = { new ViewAngle { Name = "Sideline", Url = "http://localhost/clip.mp4" } } };

                slot.Fill(new CatapultLibraryItem(play), new FillOptions());
                slot.Refresh(new FillOptions());

                Assert.Equal("catapult", slot.VideoInfo.ItemType);
                Assert.Equal("2 Trips Right", slot.TitleText);
                var item = Assert.IsType<CatapultLibraryItem>(Assert.Single(PowerPointTemplate.GetTemplateItems(deck.Slide)));
                Assert.Equal("p7", item.VideoInfo.Id);
                Assert.Equal("Sideline", item.VideoInfo.ViewAngles.Single().Name);
            }
        }

        // A8 Numbering: a slot whose numbering is skipped keeps no number and takes none, the
        // others are numbered on from the start number; the slide's reset-numbering choice is kept
        // on the slide and reported only when it changes.
        [Fact]
        public void Numbering_SkipsMarkedSlots_AndKeepsTheResetChoice()
        {
            using (var deck = new Deck())
            {
                var slot = deck.FilledSlot();
                slot.IsNumberingSkipped = true;
                var template = PowerPointTemplate.Initialize(deck.App, deck.App.GetActivePresentationId(), deck.Slide);

                Assert.True(template.Slots[2].IsNumberingSkipped);
                Assert.Equal(5, template.UpdateNumbering(5));
                template.Slots[2].IsNumberingSkipped = false;
                Assert.Equal(6, template.UpdateNumbering(5));
                Assert.Equal("5", deck.Slide.Shapes[slot.Counter].TextFrame.TextRange.Text);

                Assert.True(template.ResetNumberChanged(true));
                Assert.False(template.ResetNumberChanged(true));
                Assert.True(PowerPointTemplate.GetTemplateCounters(deck.App, deck.App.GetActivePresentationId(), deck.Slide).ResetNumber);
            }
        }

        /// <summary>
        /// A presentation on the PowerPoint stand-in with one slide on which the template editor
        /// put group 2 (count, title, drawing frame), and a play picture of 40 x 20 in a folder.
        /// </summary>
        private sealed class Deck : IDisposable
        {
            private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

            public Deck()
            {
                Play = Path.Combine(_folder, "Trips Right.png");
                SavePlay(40, 20);
                App = new Application();
                App.Presentations.Add();
                Slide = App.ActivePresentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
                ITemplateEditorController editor = new PowerPointTemplateEditorController(App);
                editor.AddTemplateItems(2, new List<TemplateItem>
                {
                    new TemplateItem { ItemType = "Count", Size = new Size(40, 20) },
                    new TemplateItem { ItemType = "Title", Size = new Size(200, 20) },
                    new TemplateItem { ItemType = "Drawing", Size = new Size(300, 200) }
                });
            }

            public Application App { get; }
            public Slide Slide { get; }
            public string Play { get; }

            public void SavePlay(int width, int height)
            {
                using (var bitmap = new Bitmap(width, height)) bitmap.Save(Play, ImageFormat.Png);
            }

            public ITemplateSlot FilledSlot()
            {
                var slot = PowerPointTemplate.Initialize(App, App.GetActivePresentationId(), Slide, true).GetNextEmptySlot();
                slot.Fill(new ImageItem(Play), new FillOptions());
                return slot;
            }

            public Shape Picture() => Slide.Shapes.Cast<Shape>().Single(x => x.Type == MsoShapeType.msoPicture);

            public void Dispose() => Directory.Delete(_folder, true);
        }
    }
}
