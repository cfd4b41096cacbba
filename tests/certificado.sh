#!/usr/bin/env bash
# Makes a self-signed signing certificate in a PKCS#12 file that Mono loads (3DES, not openssl 3's
# default AES): certificado.sh FOLDER FILE.p12 PASSWORD START END KEYUSAGE (dates as YYYYMMDDHHMMSSZ).
set -euo pipefail
cd "$1"
: > index.txt; echo 01 > serial
cat > ca.cnf <<CNF
[ ca ]
default_ca = CA_default
[ CA_default ]
dir = .
database = ./index.txt
new_certs_dir = .
serial = ./serial
default_md = sha256
policy = politica
unique_subject = no
x509_extensions = ext
[ politica ]
commonName = supplied
[ ext ]
basicConstraints = CA:FALSE
keyUsage = $6
CNF
openssl req -new -newkey rsa:2048 -nodes -keyout c.key -out c.csr -subj "/CN=FIRMA DE PRUEBA/O=EMPRESA/C=EC" 2>/dev/null
openssl ca -batch -config ca.cnf -selfsign -keyfile c.key -in c.csr -out c.crt -startdate "$4" -enddate "$5" -notext 2>/dev/null
openssl pkcs12 -export -in c.crt -inkey c.key -out "$2" -passout "pass:$3" -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES
rm -f c.key c.csr c.crt ca.cnf index.txt* serial* 01.pem
