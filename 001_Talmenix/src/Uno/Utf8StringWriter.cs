/*
 * StringWriter whose Encoding property reports UTF-8 instead of UTF-16.
 */
using System.IO;
using System.Text;

namespace Talmenix.Uno
{
    public class Utf8StringWriter : System.IO.StringWriter
    {
        public override Encoding Encoding { get { return Encoding.UTF8; } }
    }
}
