/*
 * Scrapes card data from HTML pages. GetAllExtension pulls set links from an index page, GetHTML
 * downloads a page, and LoadData cuts a set page into table rows and turns each row into a Card
 * through GenerateCard. GenerateCard reads fields with GetInfo, which returns the text between a
 * regex match and the next '<'. It parses dice with GetDiceInfo and downloads each card's own page
 * for its type line and, for plot cards, its points. Each LoadData call also appends one set name
 * to the shared DataBase.Extensions_Name list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.IO;
using System.Net;

namespace Star_Wars_Destiny.Classes
{
    static class DataBase_Loader
    {
        public static string[] GetAllExtension(string HTML_Base)
        {
            // Captures the href of each list item whose link text starts with a number and ". "
            // and is followed by a span whose class begins with "icon-set-". Results keep page
            // order.
            MatchCollection mc = Regex.Matches(HTML_Base, "<li><a href=\"([\\w\\d\\s:/._]+)\">\\d+. <span class=\"icon-set-");
            string[] Res = new string[mc.Count];
            for (int i = 0; i < mc.Count; i++)
            {
                Res[i] = mc[i].Groups[1].Value;
            }
            return Res;
        }
        
        public static string GetHTML(string path)
        {
            
            // Any failure, whether in connecting or reading, is caught, printed, and turned into
            // an empty string. Callers then find no regex matches rather than getting an
            // exception.
            using (WebClient Client = new WebClient())
            {
                try
                {
                    Stream strm = Client.OpenRead(path);
                    using (StreamReader sr = new StreamReader(strm))
                        return sr.ReadToEnd();
                }
                catch
                {
                    Console.WriteLine("Pas de Connection Internet");
                    return "";
                }
            }
        }

        public async static Task<List<Card>> LoadData(string HTML_page)
        {
            // Rows are gathered with all "even" rows first and then all "odd" rows, so the
            // returned cards are not in page row order.
            MatchCollection mc1 = Regex.Matches(HTML_page, "(<tr class=\"even\">)+");
            MatchCollection mc2 = Regex.Matches(HTML_page, "(<tr class=\"odd\">)+");

            List<string> charaInfo = new List<string>();
            
            bool endFind = false;
            string ActualInfo;
            int start, end;
            foreach (Match m in mc1)
            {
                endFind = false;
                start = m.Index + m.Length; end = start;
                // Scans forward to the '<' that starts the next "</tr>". The row text then runs
                // from just after the opening tag and stops one character before that tag.
                while (!endFind)
                {
                    end += 1;
                    if (HTML_page[end] == '<')
                    {
                        
                        if (HTML_page.Substring(end, 5) == "</tr>")
                            endFind = true;
                    }
                }
                ActualInfo = HTML_page.Substring(start, end - 1 - start);

                charaInfo.Add(ActualInfo);
            }

            foreach (Match m in mc2)
            {
                endFind = false;
                start = m.Index + m.Length; end = start;
                while (!endFind)
                {
                    end += 1;
                    if (HTML_page[end] == '<')
                    {

                        if (HTML_page.Substring(end, 5) == "</tr>")
                            endFind = true;
                    }
                }
                ActualInfo = HTML_page.Substring(start, end - 1 - start);

                charaInfo.Add(ActualInfo);
            }

            // The set name is read from the first collected row, so the page must contain at least
            // one row.
            string ext_name = GetInfo(charaInfo[0], "<span class=\"hidden-xs\">");
            DataBase.Extensions_Name.Add(ext_name);

            List<Card> Cartes_Charge = new List<Card>();
            foreach (string s in charaInfo)
            {
                Cartes_Charge.Add(GenerateCard(s));
            }
            Console.WriteLine(ext_name.PadRight(50) + "  100%");
            // Awaits a thread-pool copy of the list. The caller therefore receives a new list
            // holding the same Card objects.
            return await Cartes_Charge.ToListAsync();
        }

        public static Task<List<T>> ToListAsync<T>(this List<T> source)
        {
            return Task.Run(() => { return source.ToList(); });
        }

        public static Card GenerateCard(string HTML_Info)
        {
            //Debut page card
            Card Res = new Card();

            string[] Lignes = HTML_Info.Split(new char[] {'\n'});
                       
            // The name is the fifth line of the row with its first three characters dropped. An
            // HTML apostrophe entity is turned back into "'".
            Res.Nom = Lignes[4].Substring(3).Replace("&#039;", "'");

            string s = GetInfo(HTML_Info, "<span class=\"card-subtitle\">");
            s = s.Replace('\n', ' ');
            s = s.Replace('\t', ' ');
            s = s.Replace(" ", "");
            
            Res.SubName = s;
            
            Res.SetAffiliation(GetInfo(HTML_Info, "<td data-th=\"Affiliation\">"));
            Res.SetCouleur(GetInfo(HTML_Info, "<td data-th=\"Faction\">"));
            // The "Points/Cost" cell is split on '/'. For example, "12/15" gives P = 12 and C =
            // 15, and "12" alone sets only P. An empty first part leaves P at its default.
            string[] pointsCost = GetInfo(HTML_Info, "<td data-th=\"Points/Cost\" class=\"text-nowrap\">").Split(new char[] { '/' });
            if(pointsCost[0] != "")
            Res.P = int.Parse(pointsCost[0]);
            if (pointsCost.Length > 1)
                Res.C = int.Parse(pointsCost[1]);
            string health = GetInfo(HTML_Info, "<td data-th=\"Health\">");
            if (health != "")
                Res.Santé = int.Parse(health);
            Res.SetType( GetInfo(HTML_Info, "<td data-th=\"Type\" >"));
            Res.SetRareté(GetInfo(HTML_Info, "<td data-th=\"Rarity\">"));
            Res.Dés = GetDiceInfo(HTML_Info);
            Res.SetExtension(GetInfo(HTML_Info, "<span class=\"hidden-xs\">"));
            
            // The number is the text after the first "</span>" that follows the set-name span,
            // with all whitespace removed before parsing.
            int istart = Regex.Match(HTML_Info, "<span class=\"hidden-xs\">").Index;
            string sNum = GetInfo(HTML_Info.Substring(istart), "</span>");
            sNum = sNum.Replace('\n', ' ');
            sNum = sNum.Replace('\t', ' ');
            sNum = sNum.Replace(" ", "");
            Res.ID = int.Parse(sNum);
            
            //fr.swdestinydb.com/card/09082
            string HTML_Card_Page = GetHTML("http://fr.swdestinydb.com/card/" + Res.GetStrIndex());

            Match m = Regex.Match(HTML_Card_Page, "<span class=\"card-type\">\\n?\\t*(\\w* *-*.*)\\n?\\t*<\\/span>");
            if (m.Success)
            {
                Res.Info = m.Groups[1].Value;
                TradInfo(Res);
            }            

            if (Res.Type == Card_Type.Plot)
                LoadPlotInfo(Res);
            

            return Res;
        }

        public static void TradInfo(Card c)
        {
            // Each keyword found appends its French word, so several can stack. For example,
            // "Bounty Hunter" matches both "Bounty Hunter" and "Bounty" and gets " Chasseur de
            // prime Prime".
            string s = c.Info;
            if (s.Contains("Apprentice")) s += " Apprenti";
            if (s.Contains("Scoundrel")) s += " Vaurien";
            if (s.Contains("Bounty Hunter")) s += " Chasseur de prime";
            if (s.Contains("Pilot")) s += " Pilote";
            if (s.Contains("Witch")) s += " Sorcière";
            if (s.Contains("Scavenger")) s += " Récupérateur";
            if (s.Contains("Guard")) s += " Garde";
            if (s.Contains("Inquisitor")) s += " inquisiteur";
            if (s.Contains("Advisor")) s += " Conseiller";
            if (s.Contains("Location")) s += " Lieu";
            if (s.Contains("Engineer")) s += " Ingénieur";
            if (s.Contains("Podracer")) s += " Module de course";
            if (s.Contains("Nightbrother")) s += " Frére de la nuit";
            if (s.Contains("Intel")) s += " Infos";
            if (s.Contains("Move")) s += " Manoeuvre";
            if (s.Contains("Injury")) s += " Blessure";
            if (s.Contains("Form")) s += " Forme";
            if (s.Contains("Bounty")) s += " Prime";
            c.Info = s;
        }

        public static void LoadPlotInfo(Card carte)
        {
            // Downloads the card page a second time. The plot's points are the text after
            // "Points:" with whitespace and dots stripped. If parsing fails, the message is
            // printed and P is kept.
            string HTML_Card_Page = GetHTML("http://fr.swdestinydb.com/card/" + carte.GetStrIndex());

            string s = GetInfo(HTML_Card_Page, "Points:");

            s = s.Replace('\n', ' ');
            s = s.Replace('\t', ' ');
            s = s.Replace('.', ' ');
            s = s.Replace(" ", "");

            try
            {
                carte.P = int.Parse(s);
            }
            catch (Exception ex)
            {
                Console.WriteLine(s);
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The match argument is used as a regex pattern. A failed match reports index 0 and length
        /// 0, so the result is then the text from the start of the input up to the first '&lt;'.
        /// </summary>
        public static string GetInfo(string HTML_Info, string match)
        {
            Match m = Regex.Match(HTML_Info, match);
            int count = 0; int start = m.Index + m.Length;
            while (start + count < HTML_Info.Length && HTML_Info[start + count] != '<')
                count++;
            return HTML_Info.Substring(start, count);
        }


        public static Dice GetDiceInfo(string HTML_Info)
        {
            Dice Res = new Dice();

            // All whitespace is removed first, which is why the pattern below contains "tdclass"
            // with no spaces.
            string s= HTML_Info.Replace('\t', ' ');
            s = s.Replace('\n', ' ');
            s = s.Replace(" ", "");

            // Group 1 holds the face value, such as "+2", digits or X. Group 3 holds the icon
            // name, and group 4 holds an optional cost after '/'.
            MatchCollection mc = Regex.Matches(s, "<tdclass=\"text-centerdie-facetext-nowrap\"data-th=\"Die\">([\\+\\dX]*)(<spanclass=\"iconicon-(\\w*)\"><\\/span>)?\\/?(\\d*)?\\t*<\\/td>");

            if(mc.Count>0)
            {
                if (mc.Count != 6) Console.Write("Error");
                // Exactly six faces are read. Any other match count also prints "Error".
                for (int i = 0; i < 6; i++)
                {
                    Match m = mc[i];

                    Dice_Face NewFace = new Dice_Face();
                    NewFace.Value = m.Groups[1].Value;
                    if(m.Groups[3].Length>0)
                        NewFace.SetFace(m.Groups[3].Value.Substring(0,5));
                    if(m.Groups[4].Length>0)
                        NewFace.Cost = int.Parse(m.Groups[4].Value);
                    Res.faces[i] = NewFace;
                }
                // Has is set only when at least one die cell matched. Cards without dice keep the
                // default Dice.
                Res.Has = true;
            }
            return Res;

        }
        
    }
}
