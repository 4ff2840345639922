/*
 * Plain pair of a word and its spelling, both held as strings.
 */
namespace UtilityTools.Project.Base
{
    public struct SpellingWordData
    {
        public string Spelling;
        public string Word;
    }
}
