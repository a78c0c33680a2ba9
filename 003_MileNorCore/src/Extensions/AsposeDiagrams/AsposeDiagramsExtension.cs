using Aspose.Diagram;
using System.Collections.Generic;

namespace MileNor.Core.Extensions.AsposeDiagrams
{
    public static class AsposeDiagramsExtension
    {
        /// <summary>
        /// Gets the page count using an Aspose.Diagram
        /// </summary>
        public static int GetPageCount(string filename)
        {
            // The whole diagram is loaded just to read the page count, and it is disposed before
            // returning.
            using (var diagram = new Diagram(filename))
            {
                return diagram.Pages.Count;
            }
        }
        /// <summary>
        /// Ties to get a shape by name
        /// </summary>
        public static bool TryGetShapeByName(this ShapeCollection shapes, string name, out Shape foundShape)
        {
            // Matching follows GetShape's own rules. A null result is reported as false with
            // foundShape set to null.
            foundShape = shapes.GetShape(name);
            return foundShape != null;
        }

        /// <summary>
        /// Ties to get a page by name
        /// </summary>
        public static bool TryGetPageByName(this Diagram diagram, string name, out Page foundPage)
        {
            foundPage = diagram.Pages.GetPage(name);
            return foundPage != null;
        }

        /// <summary>
        /// Sets the toPage width and height values to the fromPage values
        /// </summary>
        public static void ApplySize(this Page fromPage, Page toPage)
        {
            // Only width and height are copied. Every other page property on toPage is left as it
            // was.
            toPage.PageSheet.PageProps.PageWidth.Value = fromPage.PageSheet.PageProps.PageWidth.Value;
            toPage.PageSheet.PageProps.PageHeight.Value = fromPage.PageSheet.PageProps.PageHeight.Value;
        }

        /// <summary>
        ///  Check if there is a user defined property that matches the key.
        ///  if yes: replace the value
        ///  if no: add a new User
        /// </summary>
        public static void SetTag(this UserCollection users, string key, string value)
        {
            // Updating in place keeps at most one User per key, so repeated calls never add
            // duplicates.
            User foundUser = users.GetUser(key);

            if (foundUser != null)
            {
                foundUser.Value.Val = value;
            }
            else
            {
                User newUser = new();
                // The key becomes the User's name, so a later GetUser(key) finds this entry.
                newUser.Name = key;
                newUser.Value.Val = value;
                users.Add(newUser);
            }
        }

        /// <summary>
        /// Tries to retrieve a user property by key.
        /// </summary>
        public static bool TryGetTag(this UserCollection users, string key, out string value)
        {
            User foundUser = users.GetUser(key);

            if (foundUser != null)
            {
                value = foundUser.Value.Val;
                return true;
            }

            // Value is set to an empty string rather than null on failure. Only the return value
            // tells a missing tag apart from an empty one.
            value = string.Empty;
            return false;
        }

        /// <summary>
        /// Clears the specified user tag.
        /// </summary>
        public static void ClearTag(this UserCollection users, string key)
        {
            User foundUser = users.GetUser(key);

            // A key that is not present is a no-op.
            if (foundUser != null)
                users.Remove(foundUser);
        }

    }
}
