// Stand-in for the UI library's TypewriterEffect: a component the project only switches on; it types nothing.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour { }
