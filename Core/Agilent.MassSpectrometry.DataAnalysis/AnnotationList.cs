/*
 * Keeps a plot's annotations in an ordered list, deep-copies them for cloning, finds them by id
 * and creates new annotations whose id is one above the highest id present. Null entries are
 * tolerated: lookups and id assignment skip them, and copies keep them in place.
 */
using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>The annotations of a data item's plot, in drawing order.</summary>
    [Serializable]
    public class AnnotationList : IAnnotationList
    {
        private List<IAnnotation> m_annotations = new List<IAnnotation>();

        public AnnotationList()
        {
        }

        /// <summary>A deep copy of the list (an empty list when source is null).</summary>
        public AnnotationList(AnnotationList source)
        {
            if (source != null)
            {
                foreach (IAnnotation annotation in source.m_annotations)
                {
                    // A null entry is copied as null, so positions in the copy match the source.
                    m_annotations.Add(annotation == null ? null : (IAnnotation)annotation.Clone());
                }
            }
        }

        /// <summary>
        /// This is the live list, not a copy, so changes made through it change this object.
        /// </summary>
        public List<IAnnotation> Annotations
        {
            get { return m_annotations; }
        }

        public IAnnotation GetAnnotationWithID(int id)
        {
            foreach (IAnnotation annotation in m_annotations)
            {
                if (annotation != null && annotation.Id == id)
                {
                    return annotation;
                }
            }
            return null;
        }

        public void Delete(IAnnotation annotation)
        {
            // Removes only the first matching entry; an annotation that is not in the list is
            // ignored.
            m_annotations.Remove(annotation);
        }

        /// <summary>
        /// Clones the template when one is given, otherwise makes a blank image or text annotation
        /// by category. The result is not added to the list, so two calls made before adding give
        /// the same id.
        /// </summary>
        public IAnnotation CreateAndInit(AnnotationCategory category, IAnnotation annotation)
        {
            IAnnotation created;
            if (annotation != null)
            {
                created = (IAnnotation)annotation.Clone();
            }
            else if (category == AnnotationCategory.Image)
            {
                created = new ImageAnnotation();
            }
            else
            {
                created = new TextAnnotation();
            }
            // Ids run one past the highest in use and ignore gaps: with ids 3 and 7 the new id is
            // 8, and an empty list gives 1.
            int id = 1;
            foreach (IAnnotation existing in m_annotations)
            {
                if (existing != null && existing.Id >= id)
                {
                    id = existing.Id + 1;
                }
            }
            created.Id = id;
            return created;
        }

        public object Clone()
        {
            return new AnnotationList(this);
        }

        public override bool Equals(object obj)
        {
            AnnotationList other = obj as AnnotationList;
            if (other == null || other.m_annotations.Count != m_annotations.Count)
            {
                return false;
            }
            for (int i = 0; i < m_annotations.Count; i++)
            {
                // Entries are compared by position, so the same annotations in a different order
                // are unequal.
                if (!object.Equals(m_annotations[i], other.m_annotations[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Equal lists always have the same count, so this stays consistent with Equals.
            return m_annotations.Count;
        }
    }
}
