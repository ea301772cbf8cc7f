/*
 * Builds the lookup tables that a ParamTableReader keeps as members: string tables, each paired
 * with an integer or unsigned table of the same entry count, five small character sets, eight
 * integer settings and eleven empty lists. Every array length and every slot index comes from
 * EmbeddedResourceReader.ReadInt32, and every string comes from ResourceStrings.ReadString. So the
 * resource data, not the order of the statements, decides where each value lands. Unsigned and
 * integer slot values are named PatternMatcher constants, often joined with bitwise OR. Each table
 * is filled completely before it is stored on its member, and the tables are built one after
 * another in a single pass.
 */
namespace App.Parsing
{
	internal partial class PatternMatcher
	{
		protected internal partial class ParamTableReader : ContentReader.ParamReader
		{
			/// <summary>
			/// Takes no arguments and reads no instance state, so every instance gets the same
			/// tables as long as the two resource readers return the same data for the same
			/// positions. Each construction repeats every read and builds fresh arrays; nothing
			/// here keeps them between instances. C# runs the ContentReader.ParamReader constructor
			/// before this body, so any code that runs during base construction finds these members
			/// not yet set by this constructor. The ReadInt32 positions used below form one
			/// unbroken run, from 47632 to 50564 in steps of four.
			/// </summary>
			public ParamTableReader()
			{
				// The length is read first, then StringArrayFactory makes the array, and 207
				// assignments follow. Each assignment reads its slot index from the next position:
				// here the size is at 47632 and the slots at 47636 through 47636 + 4 × 206 =
				// 48460, so the Hashes size follows at 48464. An index outside the array's length
				// makes the assignment throw IndexOutOfRangeException and aborts construction. If
				// two reads give the same index, the later string overwrites the earlier one. A
				// slot that no read reaches keeps whatever CreateArray left in it.
				global::System.String[] stringKeys = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(47632));
				// Each statement makes two independent reads: the slot index from
				// EmbeddedResourceReader and the string from ResourceStrings, each at its own
				// position. Moving a statement up or down therefore leaves the result unchanged,
				// while changing either argument moves or replaces the string. Growing the table
				// needs a larger value at the length position as well as a new index position;
				// adding a statement alone cannot enlarge the array. In this table the ReadString
				// positions rise from statement to statement, so no two slots read the same string
				// position.
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47636)] = global::App.Parsing.ResourceStrings.ReadString(30063);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47640)] = global::App.Parsing.ResourceStrings.ReadString(30074);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47644)] = global::App.Parsing.ResourceStrings.ReadString(30101);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47648)] = global::App.Parsing.ResourceStrings.ReadString(30130);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47652)] = global::App.Parsing.ResourceStrings.ReadString(30153);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47656)] = global::App.Parsing.ResourceStrings.ReadString(30170);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47660)] = global::App.Parsing.ResourceStrings.ReadString(30187);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47664)] = global::App.Parsing.ResourceStrings.ReadString(30220);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47668)] = global::App.Parsing.ResourceStrings.ReadString(30255);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47672)] = global::App.Parsing.ResourceStrings.ReadString(30284);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47676)] = global::App.Parsing.ResourceStrings.ReadString(30307);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47680)] = global::App.Parsing.ResourceStrings.ReadString(30330);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47684)] = global::App.Parsing.ResourceStrings.ReadString(30363);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47688)] = global::App.Parsing.ResourceStrings.ReadString(30380);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47692)] = global::App.Parsing.ResourceStrings.ReadString(30407);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47696)] = global::App.Parsing.ResourceStrings.ReadString(30422);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47700)] = global::App.Parsing.ResourceStrings.ReadString(30453);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47704)] = global::App.Parsing.ResourceStrings.ReadString(30486);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47708)] = global::App.Parsing.ResourceStrings.ReadString(30513);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47712)] = global::App.Parsing.ResourceStrings.ReadString(30534);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47716)] = global::App.Parsing.ResourceStrings.ReadString(30555);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47720)] = global::App.Parsing.ResourceStrings.ReadString(30586);
				// String position 30586 is read again for a slot of Names, and 30660, three
				// statements below, is read there too. So this table and Names draw those entries
				// from the same resource positions, and changing what those positions hold changes
				// both tables at once.
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47724)] = global::App.Parsing.ResourceStrings.ReadString(30593);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47728)] = global::App.Parsing.ResourceStrings.ReadString(30616);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47732)] = global::App.Parsing.ResourceStrings.ReadString(30641);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47736)] = global::App.Parsing.ResourceStrings.ReadString(30660);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47740)] = global::App.Parsing.ResourceStrings.ReadString(30673);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47744)] = global::App.Parsing.ResourceStrings.ReadString(30686);
				// String position 30709 is read here, again by Keys and again by Titles: three
				// tables take one entry from the same position.
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47748)] = global::App.Parsing.ResourceStrings.ReadString(30709);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47752)] = global::App.Parsing.ResourceStrings.ReadString(30720);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47756)] = global::App.Parsing.ResourceStrings.ReadString(30747);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47760)] = global::App.Parsing.ResourceStrings.ReadString(30790);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47764)] = global::App.Parsing.ResourceStrings.ReadString(30843);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47768)] = global::App.Parsing.ResourceStrings.ReadString(30888);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47772)] = global::App.Parsing.ResourceStrings.ReadString(30943);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47776)] = global::App.Parsing.ResourceStrings.ReadString(30976);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47780)] = global::App.Parsing.ResourceStrings.ReadString(31013);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47784)] = global::App.Parsing.ResourceStrings.ReadString(31056);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47788)] = global::App.Parsing.ResourceStrings.ReadString(31083);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47792)] = global::App.Parsing.ResourceStrings.ReadString(31116);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47796)] = global::App.Parsing.ResourceStrings.ReadString(31143);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47800)] = global::App.Parsing.ResourceStrings.ReadString(31180);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47804)] = global::App.Parsing.ResourceStrings.ReadString(31209);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47808)] = global::App.Parsing.ResourceStrings.ReadString(31248);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47812)] = global::App.Parsing.ResourceStrings.ReadString(31267);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47816)] = global::App.Parsing.ResourceStrings.ReadString(31302);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47820)] = global::App.Parsing.ResourceStrings.ReadString(31347);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47824)] = global::App.Parsing.ResourceStrings.ReadString(31384);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47828)] = global::App.Parsing.ResourceStrings.ReadString(31431);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47832)] = global::App.Parsing.ResourceStrings.ReadString(31456);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47836)] = global::App.Parsing.ResourceStrings.ReadString(31485);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47840)] = global::App.Parsing.ResourceStrings.ReadString(31512);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47844)] = global::App.Parsing.ResourceStrings.ReadString(31555);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47848)] = global::App.Parsing.ResourceStrings.ReadString(31608);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47852)] = global::App.Parsing.ResourceStrings.ReadString(31653);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47856)] = global::App.Parsing.ResourceStrings.ReadString(31708);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47860)] = global::App.Parsing.ResourceStrings.ReadString(31741);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47864)] = global::App.Parsing.ResourceStrings.ReadString(31778);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47868)] = global::App.Parsing.ResourceStrings.ReadString(31821);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47872)] = global::App.Parsing.ResourceStrings.ReadString(31856);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47876)] = global::App.Parsing.ResourceStrings.ReadString(31881);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47880)] = global::App.Parsing.ResourceStrings.ReadString(31922);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47884)] = global::App.Parsing.ResourceStrings.ReadString(31973);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47888)] = global::App.Parsing.ResourceStrings.ReadString(32016);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47892)] = global::App.Parsing.ResourceStrings.ReadString(32069);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47896)] = global::App.Parsing.ResourceStrings.ReadString(32100);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47900)] = global::App.Parsing.ResourceStrings.ReadString(32135);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47904)] = global::App.Parsing.ResourceStrings.ReadString(32176);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47908)] = global::App.Parsing.ResourceStrings.ReadString(32223);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47912)] = global::App.Parsing.ResourceStrings.ReadString(32264);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47916)] = global::App.Parsing.ResourceStrings.ReadString(32291);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47920)] = global::App.Parsing.ResourceStrings.ReadString(32324);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47924)] = global::App.Parsing.ResourceStrings.ReadString(32347);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47928)] = global::App.Parsing.ResourceStrings.ReadString(32386);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47932)] = global::App.Parsing.ResourceStrings.ReadString(32435);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47936)] = global::App.Parsing.ResourceStrings.ReadString(32476);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47940)] = global::App.Parsing.ResourceStrings.ReadString(32527);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47944)] = global::App.Parsing.ResourceStrings.ReadString(32556);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47948)] = global::App.Parsing.ResourceStrings.ReadString(32601);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47952)] = global::App.Parsing.ResourceStrings.ReadString(32648);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47956)] = global::App.Parsing.ResourceStrings.ReadString(32683);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47960)] = global::App.Parsing.ResourceStrings.ReadString(32728);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47964)] = global::App.Parsing.ResourceStrings.ReadString(32757);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47968)] = global::App.Parsing.ResourceStrings.ReadString(32790);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47972)] = global::App.Parsing.ResourceStrings.ReadString(32829);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47976)] = global::App.Parsing.ResourceStrings.ReadString(32846);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47980)] = global::App.Parsing.ResourceStrings.ReadString(32879);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47984)] = global::App.Parsing.ResourceStrings.ReadString(32914);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47988)] = global::App.Parsing.ResourceStrings.ReadString(32937);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47992)] = global::App.Parsing.ResourceStrings.ReadString(32970);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(47996)] = global::App.Parsing.ResourceStrings.ReadString(33003);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48000)] = global::App.Parsing.ResourceStrings.ReadString(33052);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48004)] = global::App.Parsing.ResourceStrings.ReadString(33111);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48008)] = global::App.Parsing.ResourceStrings.ReadString(33162);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48012)] = global::App.Parsing.ResourceStrings.ReadString(33223);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48016)] = global::App.Parsing.ResourceStrings.ReadString(33262);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48020)] = global::App.Parsing.ResourceStrings.ReadString(33305);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48024)] = global::App.Parsing.ResourceStrings.ReadString(33354);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48028)] = global::App.Parsing.ResourceStrings.ReadString(33377);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48032)] = global::App.Parsing.ResourceStrings.ReadString(33410);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48036)] = global::App.Parsing.ResourceStrings.ReadString(33459);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48040)] = global::App.Parsing.ResourceStrings.ReadString(33518);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48044)] = global::App.Parsing.ResourceStrings.ReadString(33569);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48048)] = global::App.Parsing.ResourceStrings.ReadString(33630);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48052)] = global::App.Parsing.ResourceStrings.ReadString(33669);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48056)] = global::App.Parsing.ResourceStrings.ReadString(33712);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48060)] = global::App.Parsing.ResourceStrings.ReadString(33761);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48064)] = global::App.Parsing.ResourceStrings.ReadString(33790);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48068)] = global::App.Parsing.ResourceStrings.ReadString(33811);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48072)] = global::App.Parsing.ResourceStrings.ReadString(33848);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48076)] = global::App.Parsing.ResourceStrings.ReadString(33895);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48080)] = global::App.Parsing.ResourceStrings.ReadString(33934);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48084)] = global::App.Parsing.ResourceStrings.ReadString(33983);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48088)] = global::App.Parsing.ResourceStrings.ReadString(34010);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48092)] = global::App.Parsing.ResourceStrings.ReadString(34041);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48096)] = global::App.Parsing.ResourceStrings.ReadString(34078);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48100)] = global::App.Parsing.ResourceStrings.ReadString(34099);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48104)] = global::App.Parsing.ResourceStrings.ReadString(34136);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48108)] = global::App.Parsing.ResourceStrings.ReadString(34183);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48112)] = global::App.Parsing.ResourceStrings.ReadString(34222);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48116)] = global::App.Parsing.ResourceStrings.ReadString(34271);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48120)] = global::App.Parsing.ResourceStrings.ReadString(34298);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48124)] = global::App.Parsing.ResourceStrings.ReadString(34329);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48128)] = global::App.Parsing.ResourceStrings.ReadString(34366);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48132)] = global::App.Parsing.ResourceStrings.ReadString(34383);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48136)] = global::App.Parsing.ResourceStrings.ReadString(34406);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48140)] = global::App.Parsing.ResourceStrings.ReadString(34445);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48144)] = global::App.Parsing.ResourceStrings.ReadString(34494);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48148)] = global::App.Parsing.ResourceStrings.ReadString(34535);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48152)] = global::App.Parsing.ResourceStrings.ReadString(34586);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48156)] = global::App.Parsing.ResourceStrings.ReadString(34615);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48160)] = global::App.Parsing.ResourceStrings.ReadString(34648);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48164)] = global::App.Parsing.ResourceStrings.ReadString(34687);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48168)] = global::App.Parsing.ResourceStrings.ReadString(34708);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48172)] = global::App.Parsing.ResourceStrings.ReadString(34729);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48176)] = global::App.Parsing.ResourceStrings.ReadString(34756);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48180)] = global::App.Parsing.ResourceStrings.ReadString(34783);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48184)] = global::App.Parsing.ResourceStrings.ReadString(34804);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48188)] = global::App.Parsing.ResourceStrings.ReadString(34841);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48192)] = global::App.Parsing.ResourceStrings.ReadString(34888);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48196)] = global::App.Parsing.ResourceStrings.ReadString(34927);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48200)] = global::App.Parsing.ResourceStrings.ReadString(34976);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48204)] = global::App.Parsing.ResourceStrings.ReadString(35003);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48208)] = global::App.Parsing.ResourceStrings.ReadString(35034);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48212)] = global::App.Parsing.ResourceStrings.ReadString(35071);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48216)] = global::App.Parsing.ResourceStrings.ReadString(35082);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48220)] = global::App.Parsing.ResourceStrings.ReadString(35109);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48224)] = global::App.Parsing.ResourceStrings.ReadString(35138);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48228)] = global::App.Parsing.ResourceStrings.ReadString(35161);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48232)] = global::App.Parsing.ResourceStrings.ReadString(35178);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48236)] = global::App.Parsing.ResourceStrings.ReadString(35195);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48240)] = global::App.Parsing.ResourceStrings.ReadString(35222);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48244)] = global::App.Parsing.ResourceStrings.ReadString(35231);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48248)] = global::App.Parsing.ResourceStrings.ReadString(35256);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48252)] = global::App.Parsing.ResourceStrings.ReadString(35283);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48256)] = global::App.Parsing.ResourceStrings.ReadString(35310);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48260)] = global::App.Parsing.ResourceStrings.ReadString(35353);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48264)] = global::App.Parsing.ResourceStrings.ReadString(35398);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48268)] = global::App.Parsing.ResourceStrings.ReadString(35437);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48272)] = global::App.Parsing.ResourceStrings.ReadString(35470);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48276)] = global::App.Parsing.ResourceStrings.ReadString(35503);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48280)] = global::App.Parsing.ResourceStrings.ReadString(35546);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48284)] = global::App.Parsing.ResourceStrings.ReadString(35567);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48288)] = global::App.Parsing.ResourceStrings.ReadString(35582);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48292)] = global::App.Parsing.ResourceStrings.ReadString(35597);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48296)] = global::App.Parsing.ResourceStrings.ReadString(35628);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48300)] = global::App.Parsing.ResourceStrings.ReadString(35661);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48304)] = global::App.Parsing.ResourceStrings.ReadString(35688);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48308)] = global::App.Parsing.ResourceStrings.ReadString(35709);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48312)] = global::App.Parsing.ResourceStrings.ReadString(35730);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48316)] = global::App.Parsing.ResourceStrings.ReadString(35761);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48320)] = global::App.Parsing.ResourceStrings.ReadString(35776);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48324)] = global::App.Parsing.ResourceStrings.ReadString(35801);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48328)] = global::App.Parsing.ResourceStrings.ReadString(35814);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48332)] = global::App.Parsing.ResourceStrings.ReadString(35843);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48336)] = global::App.Parsing.ResourceStrings.ReadString(35874);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48340)] = global::App.Parsing.ResourceStrings.ReadString(35899);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48344)] = global::App.Parsing.ResourceStrings.ReadString(35918);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48348)] = global::App.Parsing.ResourceStrings.ReadString(35937);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48352)] = global::App.Parsing.ResourceStrings.ReadString(35972);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48356)] = global::App.Parsing.ResourceStrings.ReadString(36009);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48360)] = global::App.Parsing.ResourceStrings.ReadString(36040);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48364)] = global::App.Parsing.ResourceStrings.ReadString(36065);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48368)] = global::App.Parsing.ResourceStrings.ReadString(36090);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48372)] = global::App.Parsing.ResourceStrings.ReadString(36125);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48376)] = global::App.Parsing.ResourceStrings.ReadString(36144);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48380)] = global::App.Parsing.ResourceStrings.ReadString(36173);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48384)] = global::App.Parsing.ResourceStrings.ReadString(36190);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48388)] = global::App.Parsing.ResourceStrings.ReadString(36223);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48392)] = global::App.Parsing.ResourceStrings.ReadString(36258);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48396)] = global::App.Parsing.ResourceStrings.ReadString(36293);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48400)] = global::App.Parsing.ResourceStrings.ReadString(36344);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48404)] = global::App.Parsing.ResourceStrings.ReadString(36397);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48408)] = global::App.Parsing.ResourceStrings.ReadString(36444);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48412)] = global::App.Parsing.ResourceStrings.ReadString(36485);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48416)] = global::App.Parsing.ResourceStrings.ReadString(36526);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48420)] = global::App.Parsing.ResourceStrings.ReadString(36577);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48424)] = global::App.Parsing.ResourceStrings.ReadString(36606);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48428)] = global::App.Parsing.ResourceStrings.ReadString(36629);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48432)] = global::App.Parsing.ResourceStrings.ReadString(36652);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48436)] = global::App.Parsing.ResourceStrings.ReadString(36691);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48440)] = global::App.Parsing.ResourceStrings.ReadString(36732);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48444)] = global::App.Parsing.ResourceStrings.ReadString(36767);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48448)] = global::App.Parsing.ResourceStrings.ReadString(36796);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48452)] = global::App.Parsing.ResourceStrings.ReadString(36825);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48456)] = global::App.Parsing.ResourceStrings.ReadString(36864);
				stringKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48460)] = global::App.Parsing.ResourceStrings.ReadString(36887);
				// StringKeys receives the array only after every one of its slots has been
				// written, so the member never holds a partly filled table from this constructor.
				// Its 207 assignments match the 207 that Hashes receives next, and each later
				// string table is likewise followed by a number table with the same assignment
				// count.
				this.StringKeys = stringKeys;
				// Hashes is an unsigned table filled in runs that share a leading UIntTable
				// constant: 04 (14 slots), 09 (7), 08 (7), 02 (116), 07 (7), 06 (21), 03 (14) and
				// 05 (21), which total 207. Further constants are ORed onto that base. Length and
				// slot indices are read from the resource in the same way as for StringKeys,
				// continuing the same position sequence.
				global::System.UInt32[] hashes = global::App.Parsing.UIntArrayFactory.CreateUIntArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(48464));
				// Each run opens with its base constant alone, and the slots after it add one, two
				// or three constants. Because | is commutative and idempotent, operand order does
				// not matter and repeating a constant adds nothing: for instance, 4 | 1 gives 5,
				// and 5 | 4 is still 5. Two different combinations give equal values when one
				// combination's extra bits are already covered by the other's, so which slots end
				// up equal depends on the bits of the constants.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48468)] = global::App.Parsing.PatternMatcher.UIntTable04;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48472)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48476)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48480)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48484)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48488)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable18;
				// Here UIntTable04 | UIntTable18 takes the same six tails, 13, 12, 11, 15, 10 and
				// 14, that the plain 04 run uses. So every tail under 04 appears once with 18 and
				// once without it; together with the bare base and 04 | 18 that gives fourteen
				// slots.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48492)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48496)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48500)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48504)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48508)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48512)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48516)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48520)] = global::App.Parsing.PatternMatcher.UIntTable04 | global::App.Parsing.PatternMatcher.UIntTable14;
				// The 09 run, and the 08 and 07 runs later on, share one seven-slot shape: the
				// base alone, then the base ORed with 13, 12, 11, 15, 10 and 14 in turn. None of
				// them has the 18 sub-run that 04, 06, 03 and 05 carry.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48524)] = global::App.Parsing.PatternMatcher.UIntTable09;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48528)] = global::App.Parsing.PatternMatcher.UIntTable09 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48532)] = global::App.Parsing.PatternMatcher.UIntTable09 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48536)] = global::App.Parsing.PatternMatcher.UIntTable09 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48540)] = global::App.Parsing.PatternMatcher.UIntTable09 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48544)] = global::App.Parsing.PatternMatcher.UIntTable09 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48548)] = global::App.Parsing.PatternMatcher.UIntTable09 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48552)] = global::App.Parsing.PatternMatcher.UIntTable08;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48556)] = global::App.Parsing.PatternMatcher.UIntTable08 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48560)] = global::App.Parsing.PatternMatcher.UIntTable08 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48564)] = global::App.Parsing.PatternMatcher.UIntTable08 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48568)] = global::App.Parsing.PatternMatcher.UIntTable08 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48572)] = global::App.Parsing.PatternMatcher.UIntTable08 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48576)] = global::App.Parsing.PatternMatcher.UIntTable08 | global::App.Parsing.PatternMatcher.UIntTable14;
				// The UIntTable02 run is the largest, with 116 slots, and it nests a second level.
				// 02 is ORed with one secondary from 33, 32, 34, 31, 35, 25, 24, 30, 16, 27, 29,
				// 26, 20, 28, 22, 23 and 21, and that pair is then extended with tails from 13,
				// 12, 15, 17 and 14. Plain 02 also takes the tails 13, 12, 15, 17 and 14 directly.
				// 11, 10, 18 and 19, which the other runs use, do not appear in this run at all.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48580)] = global::App.Parsing.PatternMatcher.UIntTable02;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48584)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable33;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48588)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable33 | global::App.Parsing.PatternMatcher.UIntTable13;
				// This is the first four-operand slot. Wherever a secondary takes 13 or 12, the
				// same statement group also has that combination with 17 ORed on, so 17 is the
				// only tail that stacks on 13 or 12. Under 02 | 30 a different fourth constant,
				// 16, is used instead.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48592)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable33 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48596)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable33 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48600)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable33 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48604)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable33 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48608)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable33 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48612)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable33 | global::App.Parsing.PatternMatcher.UIntTable14;
				// 32, 25, 24, 29 and 23 take only the 15 tail: each appears alone with 02 and once
				// more with 15 added, and none of them takes 13, 12, 17 or 14.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48616)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable32;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48620)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable32 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48624)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48628)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48632)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48636)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48640)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable34;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48644)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable34 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48648)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable34 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48652)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable34 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48656)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable34 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48660)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable34 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48664)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable34 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48668)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable31;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48672)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable31 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48676)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable31 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48680)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable31 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48684)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable31 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48688)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable31 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48692)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable31 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48696)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable31 | global::App.Parsing.PatternMatcher.UIntTable14;
				// 02 | 34 | 14 follows the 31 sub-run instead of sitting beside the other 34
				// slots. In the same way, 02 | 35 | 14 follows the 25 pair and 02 | 29 | 15
				// follows the 26 sub-run. The slot index is read from the resource, so a
				// statement's place in the list has no effect on where its value is stored, and
				// such out-of-run lines can be regrouped without changing the table.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48700)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable34 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48704)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable35;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48708)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable35 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48712)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable35 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48716)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable35 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48720)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable35 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48724)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable35 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48728)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable35 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48732)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable25;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48736)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable25 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48740)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable35 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48744)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable24;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48748)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable24 | global::App.Parsing.PatternMatcher.UIntTable15;
				// 30 is the only secondary that takes a third level. 02 | 30 | 16 is extended
				// again with 13, 12, 15 or 14, which gives the four-operand slots that follow, in
				// addition to the usual 13, 12, 17, 15 and 14 tails on 02 | 30.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48752)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48756)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48760)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48764)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48768)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48772)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable16;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48776)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable16 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48780)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable16 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48784)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable16 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48788)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable16 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48792)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48796)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48800)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable30 | global::App.Parsing.PatternMatcher.UIntTable14;
				// 02 | 16 takes the same four tails, 13, 12, 15 and 14, as 02 | 30 | 16 does. So
				// each 16 combination appears both with 30 and without it.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48804)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable16;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48808)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable16 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48812)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable16 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48816)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable16 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48820)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable16 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48824)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable27;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48828)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable27 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48832)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable27 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48836)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable27 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48840)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable27 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48844)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable27 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48848)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable27 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48852)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable27 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48856)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable29;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48860)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable26;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48864)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable26 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48868)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable26 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48872)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable26 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48876)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable26 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48880)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable26 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48884)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable26 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48888)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable26 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48892)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable29 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48896)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable20;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48900)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable20 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48904)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable20 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48908)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable20 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48912)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable20 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48916)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable20 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48920)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable20 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48924)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable20 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48928)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable28;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48932)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable28 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48936)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable28 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48940)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable28 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48944)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable28 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48948)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable28 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48952)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable28 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48956)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable28 | global::App.Parsing.PatternMatcher.UIntTable14;
				// The tails ORed directly onto plain 02 are 13 and 12 with their 17 partners
				// above, 15 here, and 17 and 14 further down. They are spread among the secondary
				// sub-runs instead of grouped together, which is harmless because the resource
				// decides each slot.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48960)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48964)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable22;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48968)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable22 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48972)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable22 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48976)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable22 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48980)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable22 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48984)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable22 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48988)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable22 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48992)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable22 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(48996)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49000)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable23;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49004)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable23 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49008)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49012)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable21;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49016)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable21 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49020)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable21 | global::App.Parsing.PatternMatcher.UIntTable13 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49024)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable21 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49028)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable21 | global::App.Parsing.PatternMatcher.UIntTable12 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49032)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable21 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49036)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable21 | global::App.Parsing.PatternMatcher.UIntTable17;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49040)] = global::App.Parsing.PatternMatcher.UIntTable02 | global::App.Parsing.PatternMatcher.UIntTable21 | global::App.Parsing.PatternMatcher.UIntTable14;
				// The 07 run repeats the seven-slot shape of 09 and 08: the base, then 13, 12, 11,
				// 15, 10 and 14.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49044)] = global::App.Parsing.PatternMatcher.UIntTable07;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49048)] = global::App.Parsing.PatternMatcher.UIntTable07 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49052)] = global::App.Parsing.PatternMatcher.UIntTable07 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49056)] = global::App.Parsing.PatternMatcher.UIntTable07 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49060)] = global::App.Parsing.PatternMatcher.UIntTable07 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49064)] = global::App.Parsing.PatternMatcher.UIntTable07 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49068)] = global::App.Parsing.PatternMatcher.UIntTable07 | global::App.Parsing.PatternMatcher.UIntTable14;
				// The 06 run has 21 slots: the base, the base with 13 and with 12, a 19 sub-run,
				// 11 and 15, an 18 sub-run, then 10 and 14. Each of the 19 and 18 sub-runs holds
				// the pair alone and the pair with each of 13, 12, 11, 15, 10 and 14. So the tails
				// 13, 12, 11, 15, 10 and 14 each appear three times under 06: bare, with 19 and
				// with 18.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49072)] = global::App.Parsing.PatternMatcher.UIntTable06;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49076)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49080)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49084)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable19;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49088)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49092)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49096)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49100)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49104)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49108)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49112)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49116)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49120)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable18;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49124)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49128)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49132)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49136)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49140)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49144)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49148)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49152)] = global::App.Parsing.PatternMatcher.UIntTable06 | global::App.Parsing.PatternMatcher.UIntTable14;
				// The 03 run has exactly the fourteen-slot shape of the 04 run, including the 18
				// sub-run and its six tails, so the two runs differ only in their base constant.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49156)] = global::App.Parsing.PatternMatcher.UIntTable03;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49160)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49164)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49168)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49172)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49176)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable18;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49180)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49184)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49188)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49192)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49196)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49200)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49204)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49208)] = global::App.Parsing.PatternMatcher.UIntTable03 | global::App.Parsing.PatternMatcher.UIntTable14;
				// The 05 run mirrors the 06 run constant for constant, with the same 19 and 18
				// sub-runs and the same plain tails, giving another 21 slots.
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49212)] = global::App.Parsing.PatternMatcher.UIntTable05;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49216)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49220)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49224)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable19;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49228)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49232)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49236)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49240)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49244)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49248)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable19 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49252)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49256)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49260)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable18;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49264)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable13;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49268)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable12;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49272)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable11;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49276)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable15;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49280)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49284)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable18 | global::App.Parsing.PatternMatcher.UIntTable14;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49288)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable10;
				hashes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49292)] = global::App.Parsing.PatternMatcher.UIntTable05 | global::App.Parsing.PatternMatcher.UIntTable14;
				// Hashes is stored only after its last slot is written. The array's element type
				// is System.UInt32, so every OR result is kept as an unsigned 32-bit value, and a
				// result with its top bit set stays a large positive number instead of turning
				// negative.
				this.Hashes = hashes;
				// Names gets 22 strings, and NameOffsets, built next, gets 22 integers. Several
				// Names positions are also read by other tables: 30586 and 30660 by StringKeys,
				// 37105 and 37122 by Titles, 36920 by NameKeys. Position 13076 is read by four
				// tables: Names, Keys, Descriptions and Titles.
				global::System.String[] names = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(49296));
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49300)] = global::App.Parsing.ResourceStrings.ReadString(36920);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49304)] = global::App.Parsing.ResourceStrings.ReadString(36927);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49308)] = global::App.Parsing.ResourceStrings.ReadString(36940);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49312)] = global::App.Parsing.ResourceStrings.ReadString(30586);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49316)] = global::App.Parsing.ResourceStrings.ReadString(30660);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49320)] = global::App.Parsing.ResourceStrings.ReadString(36959);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49324)] = global::App.Parsing.ResourceStrings.ReadString(36988);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49328)] = global::App.Parsing.ResourceStrings.ReadString(37001);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49332)] = global::App.Parsing.ResourceStrings.ReadString(11016);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49336)] = global::App.Parsing.ResourceStrings.ReadString(37020);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49340)] = global::App.Parsing.ResourceStrings.ReadString(37035);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49344)] = global::App.Parsing.ResourceStrings.ReadString(11974);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49348)] = global::App.Parsing.ResourceStrings.ReadString(37052);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49352)] = global::App.Parsing.ResourceStrings.ReadString(37069);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49356)] = global::App.Parsing.ResourceStrings.ReadString(37084);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49360)] = global::App.Parsing.ResourceStrings.ReadString(37105);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49364)] = global::App.Parsing.ResourceStrings.ReadString(37122);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49368)] = global::App.Parsing.ResourceStrings.ReadString(13030);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49372)] = global::App.Parsing.ResourceStrings.ReadString(37141);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49376)] = global::App.Parsing.ResourceStrings.ReadString(37158);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49380)] = global::App.Parsing.ResourceStrings.ReadString(13076);
				names[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49384)] = global::App.Parsing.ResourceStrings.ReadString(37171);
				this.Names = names;
				// NameOffsets holds PatternMatcher integer constants. IntTable19, 21, 25, 23, 22,
				// 20 and 26 each fill one slot alone and then the slot of the next statement with
				// IntTable27 ORed on, which makes 14 slots. IntTable33, 24, 17, 32, 28, 29, 30 and
				// 34 appear only alone, which makes 8 more. A base and its IntTable27 partner hold
				// equal values only if the base already carries every bit of IntTable27.
				global::System.Int32[] nameOffsets = global::App.Parsing.IntArrayFactory.CreateIntArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(49388));
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49392)] = global::App.Parsing.PatternMatcher.IntTable19;
				// The element type here is System.Int32, so unlike Hashes, an OR whose result sets
				// bit 31 produces a negative number, and any code that compares these entries by
				// size sees it as less than zero.
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49396)] = global::App.Parsing.PatternMatcher.IntTable19 | global::App.Parsing.PatternMatcher.IntTable27;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49400)] = global::App.Parsing.PatternMatcher.IntTable33;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49404)] = global::App.Parsing.PatternMatcher.IntTable21;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49408)] = global::App.Parsing.PatternMatcher.IntTable21 | global::App.Parsing.PatternMatcher.IntTable27;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49412)] = global::App.Parsing.PatternMatcher.IntTable24;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49416)] = global::App.Parsing.PatternMatcher.IntTable25;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49420)] = global::App.Parsing.PatternMatcher.IntTable25 | global::App.Parsing.PatternMatcher.IntTable27;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49424)] = global::App.Parsing.PatternMatcher.IntTable17;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49428)] = global::App.Parsing.PatternMatcher.IntTable32;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49432)] = global::App.Parsing.PatternMatcher.IntTable28;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49436)] = global::App.Parsing.PatternMatcher.IntTable23;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49440)] = global::App.Parsing.PatternMatcher.IntTable23 | global::App.Parsing.PatternMatcher.IntTable27;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49444)] = global::App.Parsing.PatternMatcher.IntTable22;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49448)] = global::App.Parsing.PatternMatcher.IntTable22 | global::App.Parsing.PatternMatcher.IntTable27;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49452)] = global::App.Parsing.PatternMatcher.IntTable29;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49456)] = global::App.Parsing.PatternMatcher.IntTable30;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49460)] = global::App.Parsing.PatternMatcher.IntTable20;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49464)] = global::App.Parsing.PatternMatcher.IntTable20 | global::App.Parsing.PatternMatcher.IntTable27;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49468)] = global::App.Parsing.PatternMatcher.IntTable34;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49472)] = global::App.Parsing.PatternMatcher.IntTable26;
				nameOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49476)] = global::App.Parsing.PatternMatcher.IntTable26 | global::App.Parsing.PatternMatcher.IntTable27;
				this.NameOffsets = nameOffsets;
				// Labels gets 48 strings and LabelOffsets, built next, gets 48 integers. Some
				// Labels positions are also read elsewhere: 11464 and 11197 by NameKeys, 37503 and
				// 37757 by Keys, and 10857 by Hints. These are the same resource positions, not
				// separate copies in this code.
				global::System.String[] labels = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(49480));
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49484)] = global::App.Parsing.ResourceStrings.ReadString(37188);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49488)] = global::App.Parsing.ResourceStrings.ReadString(37205);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49492)] = global::App.Parsing.ResourceStrings.ReadString(37240);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49496)] = global::App.Parsing.ResourceStrings.ReadString(37257);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49500)] = global::App.Parsing.ResourceStrings.ReadString(11197);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49504)] = global::App.Parsing.ResourceStrings.ReadString(37278);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49508)] = global::App.Parsing.ResourceStrings.ReadString(37297);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49512)] = global::App.Parsing.ResourceStrings.ReadString(37312);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49516)] = global::App.Parsing.ResourceStrings.ReadString(12708);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49520)] = global::App.Parsing.ResourceStrings.ReadString(13652);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49524)] = global::App.Parsing.ResourceStrings.ReadString(37343);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49528)] = global::App.Parsing.ResourceStrings.ReadString(37372);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49532)] = global::App.Parsing.ResourceStrings.ReadString(37387);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49536)] = global::App.Parsing.ResourceStrings.ReadString(11464);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49540)] = global::App.Parsing.ResourceStrings.ReadString(37408);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49544)] = global::App.Parsing.ResourceStrings.ReadString(11508);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49548)] = global::App.Parsing.ResourceStrings.ReadString(11575);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49552)] = global::App.Parsing.ResourceStrings.ReadString(37431);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49556)] = global::App.Parsing.ResourceStrings.ReadString(7828);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49560)] = global::App.Parsing.ResourceStrings.ReadString(37454);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49564)] = global::App.Parsing.ResourceStrings.ReadString(37473);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49568)] = global::App.Parsing.ResourceStrings.ReadString(37490);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49572)] = global::App.Parsing.ResourceStrings.ReadString(12842);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49576)] = global::App.Parsing.ResourceStrings.ReadString(37503);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49580)] = global::App.Parsing.ResourceStrings.ReadString(37516);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49584)] = global::App.Parsing.ResourceStrings.ReadString(37533);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49588)] = global::App.Parsing.ResourceStrings.ReadString(37548);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49592)] = global::App.Parsing.ResourceStrings.ReadString(37565);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49596)] = global::App.Parsing.ResourceStrings.ReadString(29475);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49600)] = global::App.Parsing.ResourceStrings.ReadString(11910);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49604)] = global::App.Parsing.ResourceStrings.ReadString(37588);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49608)] = global::App.Parsing.ResourceStrings.ReadString(37609);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49612)] = global::App.Parsing.ResourceStrings.ReadString(37618);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49616)] = global::App.Parsing.ResourceStrings.ReadString(37649);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49620)] = global::App.Parsing.ResourceStrings.ReadString(37672);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49624)] = global::App.Parsing.ResourceStrings.ReadString(37685);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49628)] = global::App.Parsing.ResourceStrings.ReadString(37706);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49632)] = global::App.Parsing.ResourceStrings.ReadString(37727);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49636)] = global::App.Parsing.ResourceStrings.ReadString(10857);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49640)] = global::App.Parsing.ResourceStrings.ReadString(37738);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49644)] = global::App.Parsing.ResourceStrings.ReadString(37757);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49648)] = global::App.Parsing.ResourceStrings.ReadString(10898);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49652)] = global::App.Parsing.ResourceStrings.ReadString(37768);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49656)] = global::App.Parsing.ResourceStrings.ReadString(37799);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49660)] = global::App.Parsing.ResourceStrings.ReadString(37824);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49664)] = global::App.Parsing.ResourceStrings.ReadString(12283);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49668)] = global::App.Parsing.ResourceStrings.ReadString(37835);
				labels[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49672)] = global::App.Parsing.ResourceStrings.ReadString(37862);
				this.Labels = labels;
				global::System.Int32[] labelOffsets = global::App.Parsing.IntArrayFactory.CreateIntArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(49676));
				// Unlike NameOffsets, LabelOffsets takes every constant alone, with no OR. Its 48
				// entries name 48 different constants between IntTable35 and IntTable83, none
				// repeated. They are not in ascending order, but the slot indices come from the
				// resource, so the order of the statements carries no meaning.
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49680)] = global::App.Parsing.PatternMatcher.IntTable81;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49684)] = global::App.Parsing.PatternMatcher.IntTable82;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49688)] = global::App.Parsing.PatternMatcher.IntTable79;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49692)] = global::App.Parsing.PatternMatcher.IntTable80;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49696)] = global::App.Parsing.PatternMatcher.IntTable38;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49700)] = global::App.Parsing.PatternMatcher.IntTable39;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49704)] = global::App.Parsing.PatternMatcher.IntTable35;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49708)] = global::App.Parsing.PatternMatcher.IntTable76;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49712)] = global::App.Parsing.PatternMatcher.IntTable48;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49716)] = global::App.Parsing.PatternMatcher.IntTable78;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49720)] = global::App.Parsing.PatternMatcher.IntTable63;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49724)] = global::App.Parsing.PatternMatcher.IntTable37;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49728)] = global::App.Parsing.PatternMatcher.IntTable69;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49732)] = global::App.Parsing.PatternMatcher.IntTable54;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49736)] = global::App.Parsing.PatternMatcher.IntTable51;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49740)] = global::App.Parsing.PatternMatcher.IntTable58;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49744)] = global::App.Parsing.PatternMatcher.IntTable70;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49748)] = global::App.Parsing.PatternMatcher.IntTable49;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49752)] = global::App.Parsing.PatternMatcher.IntTable52;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49756)] = global::App.Parsing.PatternMatcher.IntTable65;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49760)] = global::App.Parsing.PatternMatcher.IntTable53;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49764)] = global::App.Parsing.PatternMatcher.IntTable72;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49768)] = global::App.Parsing.PatternMatcher.IntTable50;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49772)] = global::App.Parsing.PatternMatcher.IntTable43;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49776)] = global::App.Parsing.PatternMatcher.IntTable73;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49780)] = global::App.Parsing.PatternMatcher.IntTable42;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49784)] = global::App.Parsing.PatternMatcher.IntTable40;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49788)] = global::App.Parsing.PatternMatcher.IntTable41;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49792)] = global::App.Parsing.PatternMatcher.IntTable75;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49796)] = global::App.Parsing.PatternMatcher.IntTable59;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49800)] = global::App.Parsing.PatternMatcher.IntTable66;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49804)] = global::App.Parsing.PatternMatcher.IntTable77;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49808)] = global::App.Parsing.PatternMatcher.IntTable68;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49812)] = global::App.Parsing.PatternMatcher.IntTable67;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49816)] = global::App.Parsing.PatternMatcher.IntTable44;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49820)] = global::App.Parsing.PatternMatcher.IntTable46;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49824)] = global::App.Parsing.PatternMatcher.IntTable45;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49828)] = global::App.Parsing.PatternMatcher.IntTable83;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49832)] = global::App.Parsing.PatternMatcher.IntTable71;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49836)] = global::App.Parsing.PatternMatcher.IntTable36;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49840)] = global::App.Parsing.PatternMatcher.IntTable74;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49844)] = global::App.Parsing.PatternMatcher.IntTable60;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49848)] = global::App.Parsing.PatternMatcher.IntTable62;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49852)] = global::App.Parsing.PatternMatcher.IntTable61;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49856)] = global::App.Parsing.PatternMatcher.IntTable47;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49860)] = global::App.Parsing.PatternMatcher.IntTable55;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49864)] = global::App.Parsing.PatternMatcher.IntTable57;
				labelOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49868)] = global::App.Parsing.PatternMatcher.IntTable56;
				this.LabelOffsets = labelOffsets;
				// Keys gets 30 strings, paired with the 30 entries of KeyKinds. Its shared
				// positions are 30709 (StringKeys, Titles), 37503 and 37757 (Labels), 37902
				// (Comments), 38269 (Descriptions) and 13076 (Names, Descriptions, Titles).
				global::System.String[] keys = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(49872));
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49876)] = global::App.Parsing.ResourceStrings.ReadString(37879);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49880)] = global::App.Parsing.ResourceStrings.ReadString(30042);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49884)] = global::App.Parsing.ResourceStrings.ReadString(37902);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49888)] = global::App.Parsing.ResourceStrings.ReadString(37927);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49892)] = global::App.Parsing.ResourceStrings.ReadString(37952);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49896)] = global::App.Parsing.ResourceStrings.ReadString(37979);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49900)] = global::App.Parsing.ResourceStrings.ReadString(38018);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49904)] = global::App.Parsing.ResourceStrings.ReadString(38043);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49908)] = global::App.Parsing.ResourceStrings.ReadString(30709);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49912)] = global::App.Parsing.ResourceStrings.ReadString(38078);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49916)] = global::App.Parsing.ResourceStrings.ReadString(38089);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49920)] = global::App.Parsing.ResourceStrings.ReadString(38110);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49924)] = global::App.Parsing.ResourceStrings.ReadString(29115);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49928)] = global::App.Parsing.ResourceStrings.ReadString(38127);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49932)] = global::App.Parsing.ResourceStrings.ReadString(37503);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49936)] = global::App.Parsing.ResourceStrings.ReadString(38144);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49940)] = global::App.Parsing.ResourceStrings.ReadString(38159);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49944)] = global::App.Parsing.ResourceStrings.ReadString(38176);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49948)] = global::App.Parsing.ResourceStrings.ReadString(38185);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49952)] = global::App.Parsing.ResourceStrings.ReadString(38206);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49956)] = global::App.Parsing.ResourceStrings.ReadString(38227);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49960)] = global::App.Parsing.ResourceStrings.ReadString(29177);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49964)] = global::App.Parsing.ResourceStrings.ReadString(38244);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49968)] = global::App.Parsing.ResourceStrings.ReadString(38269);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49972)] = global::App.Parsing.ResourceStrings.ReadString(38294);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49976)] = global::App.Parsing.ResourceStrings.ReadString(38315);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49980)] = global::App.Parsing.ResourceStrings.ReadString(37757);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49984)] = global::App.Parsing.ResourceStrings.ReadString(2291);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49988)] = global::App.Parsing.ResourceStrings.ReadString(13076);
				keys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(49992)] = global::App.Parsing.ResourceStrings.ReadString(38322);
				this.Keys = keys;
				// The TagCode and Kind names are written without a class prefix. C# resolves each
				// one by looking first in ParamTableReader and its base ContentReader.ParamReader,
				// then in the enclosing PatternMatcher. A member of the same name added in an
				// inner scope would therefore take over from one in an outer scope without any
				// change to this line.
				global::System.Int32[] keyKinds = global::App.Parsing.IntArrayFactory.CreateIntArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(49996));
				// The 30 entries use 20 different TagCode names and 10 different Kind names
				// (KindTag, KindSubstitution, KindText, KindEmbedded, KindValue, KindFlag,
				// KindEnabled, KindIndex, KindGroup and KindName). No name appears twice, so each
				// kind value occupies exactly one slot, wherever the resource places it.
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50000)] = TagCode28;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50004)] = TagCode09;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50008)] = KindTag;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50012)] = TagCode01;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50016)] = TagCode15;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50020)] = KindSubstitution;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50024)] = KindText;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50028)] = TagCode04;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50032)] = KindEmbedded;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50036)] = TagCode22;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50040)] = TagCode17;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50044)] = KindValue;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50048)] = TagCode10;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50052)] = TagCode13;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50056)] = TagCode14;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50060)] = TagCode30;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50064)] = TagCode29;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50068)] = TagCode23;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50072)] = TagCode12;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50076)] = TagCode16;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50080)] = KindFlag;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50084)] = KindEnabled;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50088)] = TagCode08;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50092)] = TagCode19;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50096)] = KindIndex;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50100)] = TagCode21;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50104)] = KindGroup;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50108)] = KindName;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50112)] = TagCode25;
				keyKinds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50116)] = TagCode27;
				this.KeyKinds = keyKinds;
				// Descriptions is a four-entry table. Two of its positions, 13076 and 38269, are
				// also read by Keys, and 13076 by Names and Titles as well.
				global::System.String[] descriptions = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50120));
				descriptions[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50124)] = global::App.Parsing.ResourceStrings.ReadString(13076);
				descriptions[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50128)] = global::App.Parsing.ResourceStrings.ReadString(38341);
				descriptions[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50132)] = global::App.Parsing.ResourceStrings.ReadString(38269);
				descriptions[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50136)] = global::App.Parsing.ResourceStrings.ReadString(38364);
				this.Descriptions = descriptions;
				// DescriptionOffsets takes IntTable93 to IntTable96 in ascending order. Across the
				// six number tables from here down, the constants used run without a break from
				// IntTable86 to IntTable123: Titles' offsets 86 to 92, these 93 to 96, Aliases' 97
				// to 99, Comments' 100 to 118, NameIds 119 to 121 and Hints' 122 to 123.
				global::System.Int32[] descriptionOffsets = global::App.Parsing.IntArrayFactory.CreateIntArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50140));
				descriptionOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50144)] = global::App.Parsing.PatternMatcher.IntTable93;
				descriptionOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50148)] = global::App.Parsing.PatternMatcher.IntTable94;
				descriptionOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50152)] = global::App.Parsing.PatternMatcher.IntTable95;
				descriptionOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50156)] = global::App.Parsing.PatternMatcher.IntTable96;
				this.DescriptionOffsets = descriptionOffsets;
				// Titles gets seven strings. All but 38401, 38428 and 38437 are positions also
				// read by other tables: 13076, 30709, 37105 and 37122.
				global::System.String[] titles = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50160));
				titles[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50164)] = global::App.Parsing.ResourceStrings.ReadString(13076);
				titles[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50168)] = global::App.Parsing.ResourceStrings.ReadString(30709);
				titles[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50172)] = global::App.Parsing.ResourceStrings.ReadString(38401);
				titles[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50176)] = global::App.Parsing.ResourceStrings.ReadString(37105);
				titles[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50180)] = global::App.Parsing.ResourceStrings.ReadString(37122);
				titles[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50184)] = global::App.Parsing.ResourceStrings.ReadString(38428);
				titles[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50188)] = global::App.Parsing.ResourceStrings.ReadString(38437);
				this.Titles = titles;
				// TitleOffsets takes IntTable86 to IntTable92, one per slot in ascending statement
				// order, to match the seven Titles entries.
				global::System.Int32[] titleOffsets = global::App.Parsing.IntArrayFactory.CreateIntArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50192));
				titleOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50196)] = global::App.Parsing.PatternMatcher.IntTable86;
				titleOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50200)] = global::App.Parsing.PatternMatcher.IntTable87;
				titleOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50204)] = global::App.Parsing.PatternMatcher.IntTable88;
				titleOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50208)] = global::App.Parsing.PatternMatcher.IntTable89;
				titleOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50212)] = global::App.Parsing.PatternMatcher.IntTable90;
				titleOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50216)] = global::App.Parsing.PatternMatcher.IntTable91;
				titleOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50220)] = global::App.Parsing.PatternMatcher.IntTable92;
				this.TitleOffsets = titleOffsets;
				// Aliases and AliasOffsets are three-entry tables. The strings are read at
				// positions used nowhere else in this constructor, and the offsets are IntTable97
				// to IntTable99.
				global::System.String[] aliases = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50224));
				aliases[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50228)] = global::App.Parsing.ResourceStrings.ReadString(38454);
				aliases[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50232)] = global::App.Parsing.ResourceStrings.ReadString(38475);
				aliases[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50236)] = global::App.Parsing.ResourceStrings.ReadString(38504);
				this.Aliases = aliases;
				global::System.Int32[] aliasOffsets = global::App.Parsing.IntArrayFactory.CreateIntArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50240));
				aliasOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50244)] = global::App.Parsing.PatternMatcher.IntTable97;
				aliasOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50248)] = global::App.Parsing.PatternMatcher.IntTable98;
				aliasOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50252)] = global::App.Parsing.PatternMatcher.IntTable99;
				this.AliasOffsets = aliasOffsets;
				// Comments gets 19 strings, matched by 19 entries in CommentOffsets. Position
				// 37902 is also read by Keys.
				global::System.String[] comments = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50256));
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50260)] = global::App.Parsing.ResourceStrings.ReadString(38515);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50264)] = global::App.Parsing.ResourceStrings.ReadString(38540);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50268)] = global::App.Parsing.ResourceStrings.ReadString(38555);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50272)] = global::App.Parsing.ResourceStrings.ReadString(38566);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50276)] = global::App.Parsing.ResourceStrings.ReadString(38579);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50280)] = global::App.Parsing.ResourceStrings.ReadString(38594);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50284)] = global::App.Parsing.ResourceStrings.ReadString(38613);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50288)] = global::App.Parsing.ResourceStrings.ReadString(28818);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50292)] = global::App.Parsing.ResourceStrings.ReadString(38630);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50296)] = global::App.Parsing.ResourceStrings.ReadString(38659);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50300)] = global::App.Parsing.ResourceStrings.ReadString(38690);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50304)] = global::App.Parsing.ResourceStrings.ReadString(37902);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50308)] = global::App.Parsing.ResourceStrings.ReadString(38729);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50312)] = global::App.Parsing.ResourceStrings.ReadString(38754);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50316)] = global::App.Parsing.ResourceStrings.ReadString(38771);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50320)] = global::App.Parsing.ResourceStrings.ReadString(29209);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50324)] = global::App.Parsing.ResourceStrings.ReadString(38822);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50328)] = global::App.Parsing.ResourceStrings.ReadString(38857);
				comments[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50332)] = global::App.Parsing.ResourceStrings.ReadString(38878);
				this.Comments = comments;
				// CommentOffsets uses each of IntTable100 to IntTable118 exactly once, in mixed
				// statement order. Since the resource supplies every slot index, that order does
				// not decide which constant pairs with which Comments slot.
				global::System.Int32[] commentOffsets = global::App.Parsing.IntArrayFactory.CreateIntArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50336));
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50340)] = global::App.Parsing.PatternMatcher.IntTable111;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50344)] = global::App.Parsing.PatternMatcher.IntTable112;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50348)] = global::App.Parsing.PatternMatcher.IntTable113;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50352)] = global::App.Parsing.PatternMatcher.IntTable114;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50356)] = global::App.Parsing.PatternMatcher.IntTable105;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50360)] = global::App.Parsing.PatternMatcher.IntTable109;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50364)] = global::App.Parsing.PatternMatcher.IntTable107;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50368)] = global::App.Parsing.PatternMatcher.IntTable108;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50372)] = global::App.Parsing.PatternMatcher.IntTable101;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50376)] = global::App.Parsing.PatternMatcher.IntTable102;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50380)] = global::App.Parsing.PatternMatcher.IntTable103;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50384)] = global::App.Parsing.PatternMatcher.IntTable117;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50388)] = global::App.Parsing.PatternMatcher.IntTable115;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50392)] = global::App.Parsing.PatternMatcher.IntTable100;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50396)] = global::App.Parsing.PatternMatcher.IntTable118;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50400)] = global::App.Parsing.PatternMatcher.IntTable110;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50404)] = global::App.Parsing.PatternMatcher.IntTable116;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50408)] = global::App.Parsing.PatternMatcher.IntTable104;
				commentOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50412)] = global::App.Parsing.PatternMatcher.IntTable106;
				this.CommentOffsets = commentOffsets;
				// NameKeys has three slots, and all three string positions are also read by other
				// tables: 11464 and 11197 by Labels, and 36920 by Names.
				global::System.String[] nameKeys = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50416));
				nameKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50420)] = global::App.Parsing.ResourceStrings.ReadString(11464);
				nameKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50424)] = global::App.Parsing.ResourceStrings.ReadString(11197);
				nameKeys[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50428)] = global::App.Parsing.ResourceStrings.ReadString(36920);
				this.NameKeys = nameKeys;
				// NameIds takes IntTable119, IntTable120 and IntTable121, matching the three
				// NameKeys entries in count.
				global::System.Int32[] nameIds = global::App.Parsing.IntArrayFactory.CreateIntArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50432));
				nameIds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50436)] = global::App.Parsing.PatternMatcher.IntTable119;
				nameIds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50440)] = global::App.Parsing.PatternMatcher.IntTable120;
				nameIds[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50444)] = global::App.Parsing.PatternMatcher.IntTable121;
				this.NameIds = nameIds;
				// Hints has two strings. Position 10857 is also read by Labels, and HintOffsets
				// pairs the two entries with IntTable122 and IntTable123.
				global::System.String[] hints = global::App.Parsing.StringArrayFactory.CreateArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50448));
				hints[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50452)] = global::App.Parsing.ResourceStrings.ReadString(10857);
				hints[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50456)] = global::App.Parsing.ResourceStrings.ReadString(38901);
				this.Hints = hints;
				global::System.Int32[] hintOffsets = global::App.Parsing.IntArrayFactory.CreateIntArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50460));
				hintOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50464)] = global::App.Parsing.PatternMatcher.IntTable122;
				hintOffsets[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50468)] = global::App.Parsing.PatternMatcher.IntTable123;
				this.HintOffsets = hintOffsets;
				// The character sets use the same length-then-slots reads, through
				// CharArrayFactory. Separators holds CharConstant51 and CharConstant50.
				char[] separators = global::App.Parsing.CharArrayFactory.CreateCharArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50472));
				separators[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50476)] = global::App.Parsing.AppConstants.CharConstant51;
				separators[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50480)] = global::App.Parsing.AppConstants.CharConstant50;
				this.Separators = separators;
				// Quotes holds CharConstant49 and CharConstant54.
				char[] quotes = global::App.Parsing.CharArrayFactory.CreateCharArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50484));
				quotes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50488)] = global::App.Parsing.AppConstants.CharConstant49;
				quotes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50492)] = global::App.Parsing.AppConstants.CharConstant54;
				this.Quotes = quotes;
				// Delimiters holds the two Quotes characters plus CharConstant51, which is also in
				// Separators. Changing one of those AppConstants therefore changes every set that
				// contains it.
				char[] delimiters = global::App.Parsing.CharArrayFactory.CreateCharArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50496));
				delimiters[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50500)] = global::App.Parsing.AppConstants.CharConstant49;
				delimiters[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50504)] = global::App.Parsing.AppConstants.CharConstant54;
				delimiters[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50508)] = global::App.Parsing.AppConstants.CharConstant51;
				this.Delimiters = delimiters;
				// Escapes pairs CharConstant49 with CharConstant53. CharConstant49 appears in four
				// of the five character sets: Quotes, Delimiters, Escapes and Whitespace.
				char[] escapes = global::App.Parsing.CharArrayFactory.CreateCharArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50512));
				escapes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50516)] = global::App.Parsing.AppConstants.CharConstant49;
				escapes[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50520)] = global::App.Parsing.AppConstants.CharConstant53;
				this.Escapes = escapes;
				// Whitespace pairs CharConstant49 with CharConstant61. This is the last array the
				// constructor builds; only scalar reads and list creation follow.
				char[] whitespace = global::App.Parsing.CharArrayFactory.CreateCharArray(global::App.Parsing.EmbeddedResourceReader.ReadInt32(50524));
				whitespace[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50528)] = global::App.Parsing.AppConstants.CharConstant49;
				whitespace[global::App.Parsing.EmbeddedResourceReader.ReadInt32(50532)] = global::App.Parsing.AppConstants.CharConstant61;
				this.Whitespace = whitespace;
				// These eight settings are read at the eight positions after the last Whitespace
				// slot, 50536 to 50564, and stored as they come. Unlike the tables, each needs a
				// single read and no array.
				this.RecordSize = global::App.Parsing.EmbeddedResourceReader.ReadInt32(50536);
				this.KeyOffset = global::App.Parsing.EmbeddedResourceReader.ReadInt32(50540);
				this.ValueOffset = global::App.Parsing.EmbeddedResourceReader.ReadInt32(50544);
				this.CountOffset = global::App.Parsing.EmbeddedResourceReader.ReadInt32(50548);
				this.FlagOffset = global::App.Parsing.EmbeddedResourceReader.ReadInt32(50552);
				this.LengthOffset = global::App.Parsing.EmbeddedResourceReader.ReadInt32(50556);
				this.IndexOffset = global::App.Parsing.EmbeddedResourceReader.ReadInt32(50560);
				this.EndOffset = global::App.Parsing.EmbeddedResourceReader.ReadInt32(50564);
				// Eleven lists are created empty and new for each instance, so two readers never
				// share these collections. PendingFields holds plain strings and Rows holds string
				// arrays.
				this.PendingFields = new global::System.Collections.Generic.List<global::System.String>();
				this.Rows = new global::System.Collections.Generic.List<global::System.String[]>();
				// The remaining nine lists hold entry types nested in PatternMatcher, one list per
				// type. Like the two above, each starts with zero entries when construction ends.
				this.CountedValues = new global::System.Collections.Generic.List<global::App.Parsing.PatternMatcher.CountedValue>();
				this.PairEntries = new global::System.Collections.Generic.List<global::App.Parsing.PatternMatcher.ParamPart>();
				this.PairSets = new global::System.Collections.Generic.List<global::App.Parsing.PatternMatcher.ParamGroup>();
				this.BlockRecords = new global::System.Collections.Generic.List<global::App.Parsing.PatternMatcher.BlockRecord>();
				this.CellKeys = new global::System.Collections.Generic.List<global::App.Parsing.PatternMatcher.CellKey>();
				this.Records = new global::System.Collections.Generic.List<global::App.Parsing.PatternMatcher.BaseRecord>();
				this.SizedRecords = new global::System.Collections.Generic.List<global::App.Parsing.PatternMatcher.ParsedLabel>();
				this.ItemEntries = new global::System.Collections.Generic.List<global::App.Parsing.PatternMatcher.ElementEntry>();
				this.IndexedValues = new global::System.Collections.Generic.List<global::App.Parsing.PatternMatcher.IndexedValue>();
			}
		}
	}
}
