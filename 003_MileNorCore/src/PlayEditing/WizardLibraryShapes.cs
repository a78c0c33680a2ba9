/*
 * Collects shape names for a named library in insertion order, duplicates included. Add appends to
 * the list and Shapes exposes it for reading.
 */
using System;
using System.Collections.Generic;

namespace MileNor.Core.PlayEditing
{
    public class WizardLibraryShapes
    {
        public WizardLibraryShapes(String name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        private readonly List<string> _shapes = new List<string>();

        public IEnumerable<String> Shapes => _shapes;

        public void Add(string shape)
        {
            _shapes.Add(shape);
        }
    }
}
