/*
 * Parses a JSON string into nested Hashtables and ArrayLists in one pass, character by character.
 * root is the object being filled and array is the list being filled. ignore_prev_character
 * chooses which of them receives finished values. stack keeps the enclosing containers so that a
 * closing bracket or brace can return to them. Every value is stored as the text that was read,
 * numbers included.
 */
using UnityEngine;
using System.Collections;

public class JSON : MonoBehaviour {
	public static Hashtable ParseJSON(string json) {
		Hashtable root = new Hashtable();
		/*******************************
         * stack of Hashtables and ArrayLists: *
         * for recreating the structure.
         * ******************************/
        ArrayList stack = new ArrayList();
        ArrayList array = new ArrayList();
        /*******************************
         * quoted character and quote flags. *
         * *****************************/
        char quote = "\""[0];
        bool quoted = false;
        /*******************************
         * whether the current character within a string is escaped (ie. has a \ preceding it) *
         * *****************************/
        bool backslashed = false;
        /*******************************
         * partial buffers for names and other stuff waiting to be added to the data structure.*
         * *****************************/
        string buffer = "";
        string nameBuffer = "";
        /*******************************
         * flag for whether the previous character prohibits the current character from being saved to a buffer.*
         * *****************************/
        bool ignore_prev_character = false;
        // Skips the first and last characters, so the outer braces never reach the loop and root
        // is the top-level object. For example, {"a":"1","b":["x","y"]} sets a to '1' and b to a
        // list of 'x' and 'y'.
        for (int ctr = 1; ctr < json.Length - 1; ctr++) {
            char peek = json[ctr];
            if (peek == quote) {
                if (quoted) {
                    quoted = false;
                    // backslashed here marks that a quoted string has just ended, so its text is
                    // saved at the next separator even when empty.
                    backslashed = true;
                }
                else {
                    quoted = true;
                    // An opening quote discards anything gathered since the last separator.
                    buffer = "";
                }
            }
            else if (quoted) {
                // A backslash takes the character after it into the string, so an escaped quote does
                // not end the string.
                if (peek == '\\' && ctr < json.Length - 2) {
                    peek = json[++ctr];
                }
                buffer = buffer + peek;
            }
            else if (peek == "{"[0]) {
                // In list mode a brace starts an object element: the object is appended to the
                // current list, and that list is saved on the stack.
                if (ignore_prev_character) {
                    root = new Hashtable();
                    array.Add(root);
                    stack.Add(array);
                    ignore_prev_character = false; //           value pushed is a node. need to switch to node mode
                }
                else {
                    // Otherwise the new object is stored under the key read before the colon, and
                    // the enclosing object is saved on the stack.
                    root[nameBuffer] = new Hashtable();
                    stack.Add(root);
                    root = (Hashtable)root[nameBuffer];
                    nameBuffer = "";
                }
            }
            else if (peek == "["[0]) {
                // A list inside a list is appended as an element and becomes current; a list
                // inside an object is stored under its key.
                if (ignore_prev_character) {
                    array.Add(new ArrayList());
                    stack.Add(array);
                    array = (ArrayList)array[array.Count - 1];
                }
                else {
                    array = new ArrayList();
                    stack.Add(root);
                    root[nameBuffer] = array;
                    nameBuffer = "";
                }
                ignore_prev_character = true; //           value pushed is a list. need to switch to list mode            
            }
            else if (peek == "]"[0] || peek == "}"[0]) {
                // The pending value goes into the list in list mode, or under nameBuffer in an
                // object. Then the innermost saved container becomes current again, and its type
                // sets the mode.
                if (backslashed || buffer != "") {
                    if (ignore_prev_character) {
                        array.Add(buffer);
                    }
                    else {
                        root[nameBuffer] = buffer;
                        nameBuffer = "";
                    }
                    backslashed = false;
                    buffer = "";
                }
                object o = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                if (o is Hashtable) {
                    root = (Hashtable)o;
                    ignore_prev_character = false; //           node mode
                }
                else {
                    array = (ArrayList)o;
                    ignore_prev_character = true; //           list mode
                }
            }
            else if (peek == ":"[0]) {
                // A colon makes the text read so far the key for the next value.
                nameBuffer = buffer;
                backslashed = false;
                buffer = "";
            }
            else if (peek == ","[0]) {
                // A comma saves the pending value the same way a closing bracket does, but stays
                // in the container.
                if (backslashed || buffer != "") {
                    if (ignore_prev_character) {
                        array.Add(buffer);
                    }
                    else {
                        root[nameBuffer] = buffer;
                        nameBuffer = "";
                    }
                    backslashed = false;
                    buffer = "";
                }
            }
            else if (!char.IsWhiteSpace(peek)) {
                // Spaces and line breaks between the parts are not part of a key or value.
                buffer = buffer + peek;
            }
        }
        // Saves whatever was read after the last separator, because the loop stops before the
        // final closing brace.
        if (backslashed || buffer != "") {
            if (ignore_prev_character) {
                array.Add(buffer);
            }
            else {
                root[nameBuffer] = buffer;
                nameBuffer = "";
            }
            backslashed = false;
        }
        return root;
	}	
}
