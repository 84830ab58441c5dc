/*
 * Maps a category to its parameter definition list, with indexer lookup, add and remove.
 */
using System.Collections.Generic;

namespace WeldeRex
{
    public interface ICategoryParamTable
    {
        List<DbParamDefinition> this[DbCategory category] { get; }
        void Add(DbCategory category, List<DbParamDefinition> cpdl);
        void Remove(DbCategory category);
    }
}
