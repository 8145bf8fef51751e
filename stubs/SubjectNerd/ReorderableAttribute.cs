// Stand-in for the SubjectNerd Reorderable inspector attribute (editor display only, no behaviour).
using UnityEngine;

namespace SubjectNerd.Utilities
{
    public class ReorderableAttribute : PropertyAttribute { }
}
