/*
 * Enum naming the styles for spell-check menu entries: suggestions, ignore-all, no-suggestions
 * notice and separator.
 */
using _4n6UI.Support;
using _4n6UI.ViewModels;

namespace _4n6UI.Support {
    internal enum ResourceKeyId {
        SpellingSuggestionMenuItemStyle,
        SpellingIgnoreAllMenuItemStyle,
        SpellingNoSuggestionsMenuItemStyle,
        SpellingSeparatorStyle,
    };
}
