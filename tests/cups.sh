# Sourced with a temp dir: starts a private cupsd on a unix socket there with one queue,
# TestPrinter (a plain A4/Letter PostScript printer), to /dev/null, and exports CUPS_SERVER; stop_cups stops it.
C=$1
mkdir -p $C/etc/ppd $C/spool/tmp $C/cache $C/state $C/log
cat > $C/etc/cupsd.conf <<X
Listen $C/cups.sock
LogLevel warn
WebInterface No
Browsing No
<Location />
  Order allow,deny
  Allow all
</Location>
<Location /admin>
  Order allow,deny
  Allow all
</Location>
<Policy default>
  <Limit All>
    Order deny,allow
  </Limit>
</Policy>
X
cat > $C/etc/cups-files.conf <<X
ServerRoot $C/etc
RequestRoot $C/spool
TempDir $C/spool/tmp
CacheDir $C/cache
StateDir $C/state
ErrorLog $C/log/error_log
AccessLog $C/log/access_log
PageLog $C/log/page_log
FileDevice Yes
SystemGroup root
X
/usr/sbin/cupsd -f -c $C/etc/cupsd.conf -s $C/etc/cups-files.conf & CUPSPID=$!
export CUPS_SERVER=$C/cups.sock
for i in $(seq 50); do [ -S $CUPS_SERVER ] && break; sleep 0.1; done
cat > $C/etc/test.ppd <<X
*PPD-Adobe: "4.3"
*FormatVersion: "4.3"
*FileVersion: "1.0"
*LanguageVersion: English
*LanguageEncoding: ISOLatin1
*PCFileName: "TEST.PPD"
*Manufacturer: "Test"
*Product: "(Test)"
*ModelName: "Test Printer"
*ShortNickName: "Test Printer"
*NickName: "Test Printer"
*PSVersion: "(3010.000) 0"
*LanguageLevel: "3"
*ColorDevice: True
*DefaultColorSpace: RGB
*DefaultResolution: 300dpi
*cupsFilter: "application/vnd.cups-postscript 0 -"
*cupsFilter: "application/postscript 0 -"
*cupsFilter: "application/pdf 0 -"
*OpenUI *PageSize/Media Size: PickOne
*OrderDependency: 10 AnySetup *PageSize
*DefaultPageSize: A4
*PageSize A4/A4: "<</PageSize[595 842]>>setpagedevice"
*PageSize Letter/US Letter: "<</PageSize[612 792]>>setpagedevice"
*CloseUI: *PageSize
*OpenUI *PageRegion: PickOne
*OrderDependency: 10 AnySetup *PageRegion
*DefaultPageRegion: A4
*PageRegion A4/A4: "<</PageSize[595 842]>>setpagedevice"
*PageRegion Letter/US Letter: "<</PageSize[612 792]>>setpagedevice"
*CloseUI: *PageRegion
*DefaultImageableArea: A4
*ImageableArea A4/A4: "18 36 577 806"
*ImageableArea Letter/US Letter: "18 36 594 756"
*DefaultPaperDimension: A4
*PaperDimension A4/A4: "595 842"
*PaperDimension Letter/US Letter: "612 792"
X
lpadmin -p TestPrinter -E -v file:///dev/null -P $C/etc/test.ppd 2>/dev/null
lpadmin -d TestPrinter 2>/dev/null
stop_cups() { kill $CUPSPID 2>/dev/null; wait $CUPSPID 2>/dev/null; }
