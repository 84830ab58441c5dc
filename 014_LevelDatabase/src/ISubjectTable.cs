/*
 * Reads DbSubject records by Guid or all at once, and gets or sets one version string.
 */
using System;
using System.Collections.Generic;

namespace LevelDatabase
{
    public interface ISubjectTable
    {
        DbSubject this[Guid id]
        {
            get;
        }

        List<DbSubject> AllSubject();
        string GetVersion();
        void SetVersion(string ver);
    }
}
