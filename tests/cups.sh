# Sourced with a temp dir: starts a private cupsd on a unix socket there with one queue,
# TestPrinter, to /dev/null, and exports CUPS_SERVER; stop_cups stops it.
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
lpadmin -p TestPrinter -E -v file:///dev/null -m drv:///sample.drv/generic.ppd 2>/dev/null
lpadmin -d TestPrinter 2>/dev/null
stop_cups() { kill $CUPSPID 2>/dev/null; wait $CUPSPID 2>/dev/null; }
