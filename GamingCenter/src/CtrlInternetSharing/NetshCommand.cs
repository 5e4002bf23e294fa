/*
 * Builds the netsh command lines that InternetSharingUtil writes to cmd.exe and judges their
 * output by searching for stored success messages. Each table row holds one wording of a message,
 * so output in several display languages can be recognized. The setup check needs every phrase of
 * one row, while the start and stop checks need one phrase. IsPrivateSharingDevice picks out the
 * hosted-network adapter that gets the private side of sharing, and keeps it out of the list of
 * connections offered for sharing.
 */
using System;
using System.Linq;

namespace GamingCenter.CtrlInternetSharing
{
    class NetshCommand
    {
        /// <summary>
        /// Each row is one complete set of phrases printed by a successful setup. CheckResultStr
        /// accepts output only when all three strings of a single row appear, so phrases from
        /// different rows never combine into a match.
        /// </summary>
        static private string[,] setupSSIDResultStr = new string[,]
        {
            {"The hosted network mode has been set to allow",
             "The SSID of the hosted network has been successfully changed",
             "The user key passphrase of the hosted network has been successfully changed"},
            {"主控網路模式已設定成允許",
             "已順利變更主控網路的 SSID",
             "已成功變更主控網路的使用者金鑰複雜密碼"},
            {"Der Modus f\u0081r das gehostete Netzwerk ist so festgelegt, dass das gehostete Netzwerk zugelassen wird",
             "Die SSID des gehosteten Netzwerks wurde erfolgreich ge„ndert",
             "Die Benutzerschl\u0081sselpassphrase des gehosteten Netzwerks wurde erfolgreich ge„ndert"},
            {"El modo de red hospedada se estableci¢ en permitir",
             "Se cambi¢ correctamente el SSID de la red hospedada",
             "Se cambi¢ correctamente la frase de contrase¤a de clave de usuario de la red hospedada"},
            {"Le mode r‚seau h‚berg‚ a ‚t‚ autoris‚",
             "Le SSID du r‚seau h‚berg‚ a bien ‚t‚ modifi‚",
             "La phrase secrŠte de la cl‚ utilisateur du r‚seau h‚berg‚ a bien ‚t‚ modifi‚e"},
            {"La modalit… rete ospitata Š stata abilitata",
             "Il SSID della rete ospitata Š stato modificato",
             "La passphrase della chiave utente della rete ospitata Š stata modificata"},
            {"ホストされたネットワーク モードは許可に設定されています",
             "ホストされたネットワークの SSID が正常に変更されました",
             "ホストされたネットワークのユーザー キー パスフレーズが正常に変更されました"},
            {"호스트된 네트워크 모드를 허용하도록 설정했습니다",
             "호스트된 네트워크의 SSID를 변경했습니다",
             "호스트된 네트워크의 사용자 키 암호를 변경했습니다"},
            {"O modo de rede hospedada foi definido como permitir",
             "O SSID da rede hospedada foi alterado com ˆxito",
             "A senha chave de usu\u00A0rio da rede hospedada foi alterada com ˆxito"},
            {"ђҐ¦Ё¬ а\u00A0§¬ҐйҐ\u00AD\u00AD®© бҐвЁ а\u00A0§аҐиҐ\u00AD ў б«г¦ЎҐ ЎҐбЇа®ў®¤\u00AD®© бҐвЁ",
             "€¤Ґ\u00ADвЁдЁЄ\u00A0в®а SSID а\u00A0§¬ҐйҐ\u00AD\u00AD®© бҐвЁ гбЇҐи\u00AD® Ё§¬Ґ\u00ADҐ",
             "Џ\u00A0а®«м\u00AD\u00A0п да\u00A0§\u00A0 Ї®«м§®ў\u00A0вҐ«мбЄ®Ј® Є«оз\u00A0 а\u00A0§¬ҐйҐ\u00AD\u00AD®© бҐвЁ Ўл«\u00A0 гбЇҐи\u00AD® Ё§¬Ґ\u00ADҐ"},
            {"承载网络模式已设置为允许",
             "已成功更改承载网络的 SSID",
             "已成功更改托管网络的用户密钥密码"},
            {"Re§im hostovan‚ sˇtŘ byl nastaven na hodnotu  povolit",
             "Identifik\u00A0tor SSID hostovan‚ sˇtŘ byl ŁspŘçnŘ zmŘnŘn",
             "Heslo u§ivatele hostovan‚ sˇtŘ bylo ŁspŘçnŘ zmŘnŘno"},
            {"Den v‘rtsbaserede netv‘rkstilstand er angivet til at tillade",
             "SSID'et for det v‘rtsbaserede netv‘rk er ‘ndret",
             "Brugerens n›gleadgangsudtryk for det v‘rtsbaserede netv‘rk er ‘ndret"},
            {"Träningsläget 'Värdbaserat nätverk', är inställt på Tillåt.",
             "’¦ SSID «¦¬ ΅\u009C¤«¨\u00A0΅¦η ›\u00A0΅«η¦¬ αΆΆ\u0098¥\u009C £\u009C \u009C§\u00A0«¬®ε\u0098",
             "Nyckellösenfrasen för användare för det värdbaserade nätverket har ändrats."},
            {"Is„nn”idyn verkon tila on m„„ritetty sallituksi",
             "Is„nn”idyn verkon SSID-tunnus on muutettu",
             "Is„nn”idyn verkon k„ytt„j„avaimen tunnuslause on muutettu"},
            {"Az \u00A0lland˘ h\u00A0l˘zati m˘d enged‚lyezettre lett \u00A0llˇtva",
             "Az \u00A0lland˘ h\u00A0l˘zat SSID azonosˇt˘j\u00A0t siker\u0081lt megv\u00A0ltoztatni",
             "Siker\u0081lt m˘dosˇtani az \u00A0lland˘ h\u00A0l˘zat felhaszn\u00A0l˘i kulcsŁ hozz\u00A0f‚r‚si k˘dj\u00A0t"},
            {"Modus for vertsbasert nettverk er satt til tillat",
             "Det vertsbaserte nettverkets SSID er endret",
             "Passfrasen for brukern›kkelen for det vertsbaserte nettverket er endret"},
            {"De modus Gehost netwerk is toegestaan",
             "De SSID van het gehoste netwerk is gewijzigd",
             "De wachtwoordzin van de gebruikerssleutel voor het gehoste netwerk is gewijzigd"},
            {"Tryb Sie† obs\u0088ugiwana zosta\u0088 dozwolony",
             "Identyfikator SSID sieci obs\u0088ugiwanej zosta\u0088 pomy\u0098lnie zmieniony",
             "Has\u0088o klucza uľytkownika sieci urzĄdzeä zosta\u0088o pomy\u0098lnie zmienione"},
            {"O modo de rede alojada foi definido como permitir",
             "O SSID da rede alojada foi alterado com ˆxito",
             "A chave de acesso da chave de utilizador da rede alojada foi alterada com ˆxito"},
            {"L„get f”r det v„rdbaserade n„tverket „r inst„llt p† Till†t",
             "Det v„rdbaserade n„tverkets SSID har „ndrats",
             "Nyckell”senfrasen f”r anv„ndare f”r det v„rdbaserade n„tverket har „ndrats"},
            {"Bar\u008Dnd\u008Dr\u008Dlan a§ modu izin verecek Ÿekilde ayarland",
             "Bar\u008Dnd\u008Dr\u008Dlan a§\u008Dn SSID'si baŸar\u008Dyla de§iŸtirildi",
             "Bar\u008Dnd\u008Dr\u008Dlan a§\u008Dn kullan\u008Dc\u008D anahtar parolas\u008D baŸar\u008Dyla de§iŸtirildi"}
        };

        /// <summary>
        /// One phrase per row, so any row whose phrase appears counts as a successful start. It is
        /// checked separately from the setup table, so matching rows of the two tables need not
        /// share an index.
        /// </summary>
        static private string[,] startHostedNetworkResultStr = new string[,]
        {
            {"The hosted network started"},
            {"已啟動主控網路"},
            {"Das gehostete Netzwerk wurde gestartet"},
            {"Se inici¢ la red hospedada"},
            {"Le r‚seau h‚berg‚ a d‚marr‚"},
            {"Rete ospitata avviata"},
            {"ホストされたネットワークが開始しました"},
            {"호스트된 네트워크를 시작했습니다"},
            {"A rede hospedada foi iniciada"},
            {"ђ\u00A0§¬ҐйҐ\u00AD\u00AD\u00A0п бҐвм §\u00A0ЇгйҐ\u00AD"},
            {"已启动承载网络"},
            {"Hostovan\u00A0 sˇś byla spuçtŘna"},
            {"Det v‘rtsbaserede netv‘rk er startet"},
            {"Das gehostete Netzwerk wurde gestartet"},
            {"\u008D\u009C΅ε¤\u009E©\u009C «¦ ΅\u009C¤«¨\u00A0΅ζ ›ε΅«¬¦"},
            {"Is„nn”ity verkko k„ynnistettiin"},
            {"Az \u00A0lland˘ h\u00A0l˘zat elindult"},
            {"Det vertsbaserte nettverket startet"},
            {"Het gehoste netwerk is gestart"},
            {"Sie† obs\u0088ugiwana zosta\u0088a uruchomiona"},
            {"A rede alojada iniciou."},
            {"Det v„rdhanterade n„tverket har startats"},
            {"Bar\u008Dnd\u008Dr\u008Dlan a§ baŸlat\u008Dld"}
        };

        /// <summary>
        /// Same shape and matching as the start table, used by CheckHotspotDisable.
        /// </summary>
        static private string[,] stopHostedNetworkResultStr = new string[,]
        {
            {"The hosted network stopped"},
            {"已停止主控網路"},
            {"Das gehostete Netzwerk wurde beendet"},
            {"Se detuvo la red hospedada"},
            {"Le r‚seau h‚berg‚ s'est arrˆt‚"},
            {"Rete ospitata arrestata"},
            {"ホストされたネットワークが停止しました"},
            {"호스트된 네트워크를 중지했습니다"},
            {"A rede hospedada parou"},
            {"ђ\u00A0§¬ҐйҐ\u00AD\u00AD\u00A0п бҐвм ®бв\u00A0\u00AD®ў«Ґ"},
            {"已停止承载网络"},
            {"Hostovan\u00A0 sˇś byla zastavena"},
            {"Det v‘rtsbaserede netv‘rk er standset"},
            {"Das gehostete Netzwerk wurde beendet"},
            {"‘«\u0098£α«\u009E©\u009C «¦ ΅\u009C¤«¨\u00A0΅ζ ›ε΅«¬¦"},
            {"Is„nn”ity verkko pys„ytettiin"},
            {"Az \u00A0lland˘ h\u00A0l˘zat le\u00A0llt"},
            {"Det vertsbaserte nettverket stoppet"},
            {"Het gehoste netwerk is gestopt"},
            {"Sie† obs\u0088ugiwana zosta\u0088a zatrzymana"},
            {"A rede alojada parou"},
            {"Det v„rdhanterade n„tverket har stoppats"},
            {"Bar\u008Dnd\u008Dr\u008Dlan a§ durduruldu"}
        };

        /// <summary>
        /// The {0} and {1} placeholders receive values already wrapped in quotes by QuoteArgument,
        /// so no quotes surround them here.
        /// </summary>
        static string setupCmdStr = "netsh wlan set hostednetwork mode=allow ssid={0} key={1}";
        static string startCmdStr = "netsh wlan start hostednetwork";
        static string stopCmdStr = "netsh wlan stop hostednetwork";
        /// <summary>
        /// Its output lists connection names; InternetSharingUtil caches it and tests each
        /// connection name against it by substring.
        /// </summary>
        static string showInterfaceStr = "netsh interface show interface";

        public static string GetShowInterfaceCmd()
        {
            return NetshCommand.showInterfaceStr;
        }

        /// <summary>
        /// "netsh wlan set hostednetwork mode=allow ssid={0} key={1}"
        /// </summary>
        public static string GetSetupCmd(string ssid, string key)
        {
            // With ssid My Net and key abc12345 the result is: netsh wlan set hostednetwork
            // mode=allow ssid="My Net" key="abc12345". A null or empty argument leaves its
            // placeholder blank, giving key= with nothing after it.
            return String.Format(NetshCommand.setupCmdStr, QuoteArgument(ssid), QuoteArgument(key));
        }

        /// <summary>
        /// Prepares one value for a line written to cmd.exe standard input. Characters are removed
        /// rather than escaped, so the value netsh receives can differ from the one passed in.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return String.Empty;
            }

            // Removing CR and LF keeps the value from ending the written line early. Removing
            // double quotes keeps it from closing the surrounding quotes, and removing percent
            // signs keeps cmd.exe from reading a variable reference. Example: ab"c%d becomes abcd.
            string cleaned = value.Replace("\"", String.Empty)
                .Replace("%", String.Empty)
                .Replace("\r", String.Empty)
                .Replace("\n", String.Empty);

            // A value made only of removed characters still yields an empty pair of quotes here,
            // unlike the null or empty case, which returns nothing.
            return "\"" + cleaned + "\"";
        }

        /// <summary>
        /// "netsh wlan start hostednetwork"
        /// </summary>
        public static string GetStartCMD()
        {
            return NetshCommand.startCmdStr;
        }

        /// <summary>
        /// "netsh wlan stop hostednetwork"
        /// </summary>
        public static string GetStopCMD()
        {
            return NetshCommand.stopCmdStr;
        }

        /// <summary>
        /// Needs a complete row of setup phrases and also some start phrase. SetupHotspot sends the
        /// set and start commands in one cmd.exe session, so both results are in the string it
        /// passes.
        /// </summary>
        public static bool CheckHotspotEnable(string rsStr)
        {
            return CheckResultStr(rsStr, NetshCommand.setupSSIDResultStr) &&
                CheckResultStr(rsStr, NetshCommand.startHostedNetworkResultStr);
        }

        public static bool CheckHotspotDisable(string rsStr)
        {
            return CheckResultStr(rsStr, NetshCommand.stopHostedNetworkResultStr);
        }

        /// <summary>
        /// Returns true as soon as one row of resultList has every column contained in rsStr.
        /// String.Contains compares ordinally, so case and exact wording must match. Example with
        /// the three-column setup table: if the output holds the first two phrases of row 0 but not
        /// the third, the inner loop breaks at column 2 and row 1 is tried. A null rsStr throws
        /// from Contains.
        /// </summary>
        private static bool CheckResultStr(string rsStr, string[,] resultList)
        {
            for (int rsKindIndex = 0; rsKindIndex < resultList.GetLength(0); rsKindIndex++)
            {
                for (int rsIndex = 0; rsIndex < resultList.GetLength(1); rsIndex++)
                {
                    // A missing phrase abandons the rest of this row, since a row only counts when
                    // all its columns are present.
                    if (rsStr.Contains(resultList[rsKindIndex, rsIndex]) == false)
                    {
                        break;
                    }
                    else if (rsIndex == resultList.GetLength(1) - 1)
                    {
                        return true;
                    }
                }
            }

            // Also reached when resultList has zero rows or zero columns, since then no row can
            // complete.
            return false;
        }

        /// <summary>
        /// Decides by substring whether a device name belongs to a hosted-network adapter. The two
        /// English forms and the final test ignore case through ToLowerInvariant, while localized
        /// names must match exactly. The final test accepts any name containing microsoft in any
        /// letter case, so every such device returns true. A null devName throws;
        /// InternetSharingUtil calls this inside try blocks.
        /// </summary>
        public static bool IsPrivateSharingDevice(string devName)
        {
            if (devName.ToLowerInvariant().Contains("microsoft virtual wifi miniport adapter") ||
                devName.ToLowerInvariant().Contains("microsoft hosted network virtual adapter") ||
                devName.Contains("Microsoft 主控網路虛擬介面卡") ||
                devName.Contains("Microsoft 托管网络虚拟适配器") ||
                devName.Contains("Virtuální adaptér Microsoft hostované sítě") ||
                devName.Contains("Virtuelt kort til Microsoft-værtsbaseret netværk") ||
                devName.Contains("Von Microsoft gehosteter, virtueller Netzwerkadapter") ||
                devName.Contains("Εικονικός προσαρμογέας φιλοξενούμενου δικτύου της Microsoft") ||
                devName.Contains("Adaptador virtual de red hospedada de Microsoft") ||
                devName.Contains("Microsoftin isännöidyn verkon virtuaalisovitin") ||
                devName.Contains("Carte virtuelle de réseau hébergé Microsoft") ||
                devName.Contains("Microsoft állandó hálózati virtuális adapter") ||
                devName.Contains("Scheda virtuale rete ospitata Microsoft") ||
                devName.Contains("Microsoft에서 호스트하는 네트워크 가상 어댑터") ||
                devName.Contains("Virtuelt nettverkskort med Microsoft som vert") ||
                devName.Contains("Karta Microsoft Hosted Network Virtual Adapter") ||
                devName.Contains("Adaptador Virtual de Rede Hospedada da Microsoft") ||
                devName.Contains("Adaptador Virtual de Rede Alojada da Microsoft") ||
                devName.Contains("Виртуальный адаптер размещенной сети (Майкрософт)") ||
                devName.Contains("Microsoft Barındırılan Ağ Sanal Bağdaştırıcısı") ||
                devName.ToLowerInvariant().Contains("microsoft")
                )
            {
                return true;
            }

            return false;
        }

    }
}
