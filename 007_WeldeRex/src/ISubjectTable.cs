/*
 * Declares the discipline enumeration and a subject store that looks up by id, lists all subjects,
 * reports its SubjectType, and gets or sets a version string.
 */
using System;
using System.Collections.Generic;

namespace WeldeRex
{
    public enum SubjectType { Architecture, HVAC, Electric, Plumbing, System, Project, Company , MyCollect}

    /// <summary>
    /// 专业表接口
    /// </summary>
    public interface ISubjectTable
    {
        DbSubject this[Guid id]
        {
            get;
        }
        List<DbSubject> AllSubject();
        SubjectType SubjectType { get; }

        string GetVersion();
        void SetVersion(string ver);
    }
}
