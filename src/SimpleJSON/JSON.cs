/*
 * Gives a static entry point for JSON parsing that forwards to JSONNode.Parse.
 */
using UnityEngine;
using UnityEngine.Windows;

namespace SimpleJSON {
    public static class JSON {
        public static JSONNode Parse(string aJSON) {
            return JSONNode.Parse(aJSON);
        }
    }
}
