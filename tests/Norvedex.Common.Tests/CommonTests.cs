/*
 * Unit tests for the shared helpers: string conversions with separate fallbacks for empty and
 * invalid text, list and address joining, URL parameter encryption, and CSV round trips. They also
 * cover date and card-expiry parsing, state lookup, validation rules on business objects, HTML
 * saving with linked images, property sorting, XML node helpers and the stream link. Each test
 * class stands alone. The file-system test works in a fresh temp directory and deletes it at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.XPath;
using Norvedex.Common;
using Norvedex.Common.Xml;
using Xunit;

namespace Norvedex.Common.Tests
{
    /// <summary>
    /// Green is the default in the ToEnum tests, so only the Red case shows that a real name was
    /// parsed rather than defaulted.
    /// </summary>
    public enum Color { Red, Green }

    public class StrTests
    {
        /// <summary>
        /// " 12 " is trimmed to 12. Empty and null text give ifEmpty (5), while "12.5" and "abc"
        /// give ifInvalid (7), so a decimal point counts as invalid rather than being rounded.
        /// </summary>
        [Theory]
        [InlineData("12", 5, 7, 12)]
        [InlineData(" 12 ", 5, 7, 12)]
        [InlineData("", 5, 7, 5)]
        [InlineData(null, 5, 7, 5)]
        [InlineData("12.5", 5, 7, 7)]
        [InlineData("abc", 5, 7, 7)]
        public void ToIntTellsEmptyFromInvalid(string text, int ifEmpty, int ifInvalid, int expected)
        {
            Assert.Equal(expected, Str.ToInt(text, ifEmpty, ifInvalid));
        }

        /// <summary>
        /// Y, true and 1 read as true and no as false. The empty case passes true as the fallback,
        /// so a true result there can only come from the fallback.
        /// </summary>
        [Theory]
        [InlineData("Y", false, true)]
        [InlineData("true", false, true)]
        [InlineData("1", false, true)]
        [InlineData("no", true, false)]
        [InlineData("", true, true)]
        [InlineData(" ", false, false)]
        public void ToBoolFallsBackOnlyForEmptyText(string text, bool ifEmpty, bool expected)
        {
            Assert.Equal(expected, Str.ToBool(text, ifEmpty));
        }

        /// <summary>
        /// Matching ignores case ("green"), and an unknown or empty name gives the supplied
        /// default.
        /// </summary>
        [Theory]
        [InlineData("green", Color.Green)]
        [InlineData("Red", Color.Red)]
        [InlineData("Blue", Color.Green)]
        [InlineData("", Color.Green)]
        public void ToEnumIgnoresCaseAndDefaultsOnUnknownNames(string text, Color expected)
        {
            Assert.Equal(expected, Str.ToEnum(text, Color.Green));
        }

        [Fact]
        public void ToEnumWithoutDefaultThrowsForUnknownNames()
        {
            // With no default given, an unknown name throws ArgumentException instead of falling
            // back.
            Assert.Throws<ArgumentException>(() => Str.ToEnum<Color>("Blue"));
        }

        [Fact]
        public void ListsQuoteEachItemAndSkipEmptyParts()
        {
            // The first argument is the quote put around each item, and doubles join without
            // spaces. With an empty quote and true, the items come out as "a, b". The address join
            // skips null and empty parts and puts a comma only after the city, and joining two
            // nulls gives an empty string.
            Assert.Equal("'Red','Green'", Str.CommaSeparatedList("'", Color.Red, Color.Green));
            Assert.Equal("1.5,2", Str.CommaSeparatedList(new List<double> { 1.5, 2 }));
            Assert.Equal("a, b", Str.CommaSeparatedList(new[] { "a", "b" }, "", true));
            Assert.Equal("Springfield, IL 62701", Str.LinearAddressConcatenate(null, "", "Springfield", "IL", "62701"));
            Assert.Equal("", Str.SmartConcatenate(" OR ", null, null));
        }

        [Fact]
        public void EncryptedUrlParametersComeBack()
        {
            // The values include ':' and ';' and an empty string, so the round trip checks that
            // these survive encryption and that the key order is kept.
            NameValueCollection parameters = new NameValueCollection { { "id", "42" }, { "name", "a:b;c" }, { "empty", "" } };
            NameValueCollection decrypted = CommonUrl.DecryptParameters(CommonUrl.EncryptParameters(parameters));
            Assert.Equal(new[] { "id", "name", "empty" }, decrypted.AllKeys);
            Assert.Equal("a:b;c", decrypted["name"]);
            Assert.Equal("", decrypted["empty"]);
        }
    }

    public class CsvTests
    {
        [Fact]
        public void EncodedRowsDecodeToTheSameFields()
        {
            // A comma inside a field, double quotes and an empty field all need quoting or
            // escaping, and encoding then decoding must return equal rows.
            IList<IList<string>> rows = new List<IList<string>>
            {
                new List<string> { "a", "b,c", "say \"hi\"" },
                new List<string> { "", "x" }
            };
            Assert.Equal(rows, CSV.Decode(CSV.Encode(rows)));
        }

        [Fact]
        public void ARowWithoutLineEndIsKept()
        {
            // The last line has no line ending but still counts as a row, giving two.
            Assert.Equal(2, CSV.Decode("a,b\r\nc,d").Count);
        }

        [Fact]
        public void TextAfterAClosingQuoteIsAnError()
        {
            // Text following a closing quote in the same field throws ApplicationException.
            Assert.Throws<ApplicationException>(() => CSV.DecodeLine("\"a\"b,c"));
        }
    }

    public class DateTests
    {
        /// <summary>
        /// Input is MMYY with no separator. 1299 is accepted and returned as is, 0101 is rejected
        /// as not a valid future month, month 13 does not exist, and a slash is refused. Rejected
        /// input leaves the out value empty.
        /// </summary>
        [Theory]
        [InlineData("1299", true, "1299")]
        [InlineData("0101", false, "")]
        [InlineData("1399", false, "")]
        [InlineData("12/99", false, "")]
        public void CreditCardExpirationsMustBeValidFutureMonths(string text, bool valid, string mmyy)
        {
            string result;
            Assert.Equal(valid, Date.ParseCreditCardExpiration(text, out result));
            Assert.Equal(mmyy, result);
        }

        [Fact]
        public void EncodedDatesDecodeAndBadOnesThrow()
        {
            // The time of day is dropped, so 13:00 on 29 February 2020 decodes to midnight that
            // day, keeping the leap day. Text that is not an encoding throws
            // InvalidEncodedDateException.
            Assert.Equal(new DateTime(2020, 2, 29), Lib.DecodeDate(Lib.EncodeDate(new DateTime(2020, 2, 29, 13, 0, 0))));
            Assert.Throws<InvalidEncodedDateException>(() => Lib.DecodeDate("12a"));
        }
    }

    public class GeopoliTests
    {
        /// <summary>A state given by its abbreviation, as the importers and a guest's address read it, is found whatever its case.</summary>
        [Fact]
        public void StatesAreFoundByAbbreviationInAnyCase()
        {
            // Both spellings of the abbreviation must resolve to the same state name.
            Assert.Equal("Tasmania", Geopoli.FindStateName("Australia", "Tas"));
            Assert.Equal("Tasmania", Geopoli.FindStateName("Australia", "TAS"));
        }
    }

    public class LengthRuleTests
    {
        /// <summary>Auto-correct, as the importers run it on a business object, cuts a too long value to the maximum length.</summary>
        [Fact]
        public void AutoCorrectCutsATooLongValueToTheMaximumLength()
        {
            // The 19-character name comes back as its first 10 characters, which is Name's maximum
            // length, and the item is then valid.
            PortalItem item = PortalItem.New();
            item.Name = "Far too long a name";
            item.AutoCorrectRules();
            Assert.Equal("Far too lo", item.Name);
            Assert.True(item.IsValid);
        }
    }

    public class CodedItem : BusinessBase
    {
        private string _code;

        /// <summary>
        /// The alternatives are "a" and "ab", and the whole value has to match one of them.
        /// </summary>
        [RegularExpressionRule("Code is invalid", "a|ab")]
        public string Code
        {
            get { return _code; }
            set { SetProperty("Code", ref _code, value); }
        }
    }

    public class RegularExpressionRuleTests
    {
        /// <summary>The whole value must match the pattern, by any of its alternatives.</summary>
        [Fact]
        public void AValueMatchedWhollyByALaterAlternativeIsValid()
        {
            CodedItem item = new CodedItem();
            // "ab" is matched wholly only by the second alternative; a match that stopped at "a"
            // would leave "b" over. "abc" is matched wholly by neither.
            item.Code = "ab";
            Assert.True(item.IsValid);
            item.Code = "abc";
            Assert.False(item.IsValid);
        }
    }

    public class HtmlDocumentTests
    {
        [Fact]
        public void SavingMovesImagesBesideThePageAndRewritesTheirLinks()
        {
            // A GUID-named directory isolates the run. The image sits in a folder named after the
            // page, in_files, and saving as out.html must put it in out_files and rewrite the src.
            string dir = Path.Combine(Path.GetTempPath(), "NorvedexCommonTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "in_files"));
            File.WriteAllText(Path.Combine(dir, "in.html"), "<html><body><p>Tom &amp; Ann</p><img src=\"in_files/logo.png\" alt=x><br></body></html>");
            File.WriteAllBytes(Path.Combine(dir, "in_files", "logo.png"), new byte[] { 1, 2, 3 });

            var doc = new HtmlDocument(Path.Combine(dir, "in.html"));
            doc.SaveAs(Path.Combine(dir, "out.html"));

            // Besides the rewritten link, the unquoted alt=x comes out quoted, &amp; stays escaped
            // and the void br has no closing tag.
            Assert.Equal("<html><body><p>Tom &amp; Ann</p><img src=\"out_files/logo.png\" alt=\"x\"><br></body></html>",
                File.ReadAllText(Path.Combine(dir, "out.html")));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "out_files", "logo.png")));
            Directory.Delete(dir, true);
        }
    }

    public class CollectionHelperTests
    {
        [Fact]
        public void SortingByAPropertyPutsANullValueFirst()
        {
            // A null name must sort before "b"; Assert.Same checks that the same objects come
            // back.
            PortalItem named = PortalItem.Get("b");
            PortalItem unnamed = PortalItem.Get(null);
            var sorted = CollectionHelper.SortByPublicProperty(new[] { named, unnamed }, "Name");
            Assert.Same(unnamed, sorted[0]);
            Assert.Same(named, sorted[1]);
        }
    }

    public class XmlHelperTests
    {
        [Fact]
        public void EntitiesMissingNodesAndForeignNodesAreHandled()
        {
            // Only one level of escaping is removed: &amp;lt; becomes &lt;, not <.
            Assert.Equal("&lt;", XmlHelper.UnescapeEntities("&amp;lt;"));

            XPathDocument xpath = new XPathDocument(new StringReader("<root><a>1</a></root>"));
            // A path with no match gives null.
            Assert.Null(XmlHelper.GetValue(xpath, "/root/b"));

            XmlDocument document = new XmlDocument();
            document.LoadXml("<root><a>1</a></root>");
            XmlDocument other = new XmlDocument();
            other.LoadXml("<root><b>2</b></root>");
            // The replacement node belongs to another document, so it has to be imported into this
            // one; the result shows <a> replaced by <b>.
            XmlHelper.SetNode(document, other.DocumentElement, "/root/a");
            Assert.Equal("<root><b>2</b></root>", document.OuterXml);
        }

        /// <summary>DeleteNodes removes every match, also when one match holds another.</summary>
        [Fact]
        public void DeleteNodesRemovesEveryMatch()
        {
            XmlDocument document = new XmlDocument();
            // The first <a> holds another <a>, so //a matches three nodes; the outer and inner
            // ones must both be removed and all three returned.
            document.LoadXml("<root><a><a/></a><a/><b/></root>");
            XmlNodeList deleted = XmlHelper.DeleteNodes(document.DocumentElement, "//a");
            Assert.Equal("<root><b /></root>", document.OuterXml);
            Assert.Equal(3, deleted.Count);
        }
    }

    public class ServerStreamLinkTests
    {
        /// <summary>As the restore wizard streams a backup file: a failed request does not stop the link.</summary>
        [Fact]
        public void TheLinkKeepsServingAfterTheStreamThrows()
        {
            // Runs on a pool thread so a hang surfaces as a failed five-second wait instead of
            // blocking the test run.
            Task run = Task.Run(() =>
            {
                // The source stream is not writable, so the write throws; the read after it must
                // still return the stream's one byte, 7.
                var link = new ServerStreamLink(new MemoryStream(new byte[] { 7 }, false), new ServerStreamConnection());
                var stream = new ServerStream(link.ServerStreamConnection);
                Assert.Throws<ServerStreamConnectionException>(() => stream.WriteByte(1));
                Assert.Equal(7, stream.ReadByte());
                // Disposing inside the task means the timed wait also covers shutting the link
                // down.
                link.Dispose();
            });
            Assert.True(run.Wait(5000), "the link hung");
        }
    }
}
