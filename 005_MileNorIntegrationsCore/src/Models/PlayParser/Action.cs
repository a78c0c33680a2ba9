/*
 * Action kinds None, ManCoverage and Defense; None is the zero default.
 */
using System;

namespace MileNor.Integrations.Core.Models.PlayParser
{
    public enum Action
    {
        None,
        ManCoverage,
        Defense
    }
}
