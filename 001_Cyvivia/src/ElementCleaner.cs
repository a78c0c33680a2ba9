/*
 * Draws a translucent black shape, built from fixed path markup, onto the canvas inside a Viewbox,
 * sized and centered to that canvas. AddScaledPathToViewbox picks the dimensions, AddShadowPath
 * works out the size and position and adds the Path, and CreateIconGeometry parses the markup and
 * scales and moves it into place.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

internal class ElementCleaner
{
    public static void AddScaledPathToViewbox(Viewbox viewbox)
    {
        // Anything other than a Viewbox whose child is a Canvas is left untouched.
        if (viewbox != null && viewbox.Child is Canvas)
        {
            Canvas viewbowCanvas = viewbox.Child as Canvas;

            Canvas mainCanvas = viewbowCanvas.Children[0] as Canvas;

            double mainCanvasWidth, mainCanvasHeight;

            // The inner canvas size is used when its Width is set and nonzero. Otherwise the
            // Viewbox's canvas size is used, and Height always comes from the same canvas as
            // Width.
            if (!double.IsNaN(mainCanvas.Width) && (mainCanvas.Width != 0))
            {
                mainCanvasWidth = mainCanvas.Width;
                mainCanvasHeight = mainCanvas.Height;
            }
            else
            {
                mainCanvasWidth = viewbowCanvas.Width;
                mainCanvasHeight = viewbowCanvas.Height;
            }

            AddShadowPath(mainCanvas, mainCanvasWidth, mainCanvasHeight);
        }
    }

    public static void AddShadowPath(Canvas mainCanvas, double canvasWidth, double canvasHeight)
    {
        double originalCanvasWidth, originalCanvasHeight;
        ClipContainerCheck.GetCanvasOriginalWidth(mainCanvas, out originalCanvasWidth, out originalCanvasHeight);

        // The shape covers half the width and a quarter of the height, so a 200 by 100 canvas
        // gives 100 by 25.
        Size textSize = new Size(canvasWidth / 2, canvasHeight / 4);

        // Centering gives (50, 37.5) for that example, and the two values from
        // GetCanvasOriginalWidth are then subtracted from each coordinate.
        Point textPosition = new Point((canvasWidth - textSize.Width) / 2 - originalCanvasWidth,
                                       (canvasHeight - textSize.Height)/2 - originalCanvasHeight);

        Path path = new Path();
        path.Data    = CreateIconGeometry(textPosition, textSize);
        // An alpha of 150 out of 255 leaves the black about 59 percent opaque.
        path.Fill    = new SolidColorBrush(Color.FromArgb(150, 0, 0, 0));
        mainCanvas.Children.Add(path);
    }

    public static PathGeometry CreateIconGeometry(Point position, Size size)
    {
        // The factors grow linearly with the requested size, so doubling size.Width doubles the
        // horizontal scale.
        double xFactor = 0.0006090133982947625 * size.Width;
        double yFactor = 0.0013089005235602095 * size.Height;

        TransformGroup transformGroup = new TransformGroup();
        // Scale is added before translate, so the offset is applied after scaling and is not
        // itself scaled.
        transformGroup.Children.Add(new ScaleTransform(xFactor, yFactor));
        transformGroup.Children.Add(new TranslateTransform(position.X, position.Y));

        // The Geometry type converter parses the path markup string, and CreateFromGeometry turns
        // the result into a PathGeometry.
        PathGeometry pathGeometry = PathGeometry.CreateFromGeometry(
        (Geometry)TypeDescriptor.GetConverter(typeof(Geometry)).ConvertFromString("M5,19C62,19 119,19 175,19 209,19 236,27 257,45 277,64 294,89 308,122 321,156 331,195 337,239 343,283 346,330 346,380 346,458 341,518 333,560 324,604 311,639 295,668 279,697 262,716 244,726 219,740 196,746 175,746 119,746 62,746 5,746 5,504 5,261 5,19z M120,183C120,316 120,448 120,581 129,581 138,581 148,581 172,581 189,575 199,565 209,554 217,537 223,510 228,484 231,442 231,384 231,307 225,254 212,226 199,198 178,183 148,183 139,183 129,183 120,183 M406,19C508,19 610,19 712,19 712,70 712,122 712,174 648,174 584,174 520,174 520,212 520,251 520,290 580,290 639,290 698,290 698,339 698,388 698,438 639,438 580,438 520,438 520,486 520,533 520,581 586,581 652,581 718,581 718,636 718,691 718,746 614,746 510,746 406,746 406,504 406,261 406,19 M778,19C828,19 878,19 928,19 947,166 967,314 986,461 1005,314 1025,166 1044,19 1094,19 1144,19 1194,19 1194,261 1194,504 1194,746 1163,746 1132,746 1101,746 1101,561 1101,376 1101,191 1077,376 1052,561 1029,746 1000,746 972,746 944,746 920,561 895,376 872,191 872,376 872,561 872,746 841,746 809,746 778,746 778,504 778,261 778,19 M1253,383C1253,264 1270,172 1303,106 1337,39 1384,6 1444,6 1506,6 1554,38 1586,104 1619,169 1636,260 1636,377 1636,462 1629,532 1615,586 1600,640 1579,682 1552,713 1524,743 1490,758 1449,758 1407,758 1372,746 1345,719 1318,693 1295,652 1278,595 1262,538 1253,468 1253,383z M1367,384C1367,457 1375,510 1388,542 1402,574 1421,590 1445,590 1469,590 1489,574 1502,543 1515,512 1522,455 1522,374 1522,305 1515,255 1501,224 1487,192 1468,176 1444,176 1421,176 1402,192 1388,225 1375,257 1367,310 1367,384z"));

        return (PathGeometry)GeometryTransformer.Transform(transformGroup, pathGeometry);
    }
}
