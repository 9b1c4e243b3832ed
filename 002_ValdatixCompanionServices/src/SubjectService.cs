/*
 * Wraps a Guid-keyed Subject repository for ISubjectService. Reads, updates and deletes pass
 * straight through, and only AddSubject applies rules of its own.
 */
using System;
using System.Collections.Generic;
using Valdatix.Companion.Declarations.Interfaces;
using Valdatix.Companion.Declarations.Models;

namespace Valdatix.Companion.Services
{
    public class SubjectService : ISubjectService
    {
        readonly IRepository<Guid, Subject> m_repository;

        public SubjectService(IRepository<Guid, Subject> repository)
        {
            m_repository = repository;
        }

        public IEnumerable<Subject> GetSubjects()
        {
            return m_repository.GetAll();
        }

        public Subject GetSubject(Guid guid)
        {
            return m_repository.Get(guid);
        }

        /// <summary>
        /// A subject for which HasInfos is false is not stored, and null is returned. A subject
        /// whose UniqueId is Guid.Empty is replaced by a new Subject carrying only the six copied
        /// properties, so IsImported and any other fields revert to defaults. Callers must use the
        /// returned instance, since it may not be the argument.
        /// </summary>
        public Subject AddSubject(Subject subject)
        {
            if (!subject.HasInfos())
                return null;
            if (subject.UniqueId == Guid.Empty)
            {
                subject = new Subject
                {
                    Id = subject.Id,
                    LastName = subject.LastName,
                    FirstName = subject.FirstName,
                    DateOfBirth = subject.DateOfBirth,
                    Gender = subject.Gender,
                    OtherInfo = subject.OtherInfo
                };
            }

            m_repository.Add(subject);
            return subject;
        }

        public Subject UpdateSubject(Subject subject)
        {
            return m_repository.Update(subject);
        }

        public bool DeleteSubject(Guid guid)
        {
            return m_repository.Delete(guid);
        }

        public void DeleteAllSubjects()
        {
            m_repository.DeleteAll();
        }
    }
}
