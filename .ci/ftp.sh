#!/usr/bin/env bash
# FTP server for the picture lookup test (落格记录 图片): vsftpd from Debian's packages on
# 127.0.0.1:2121, anonymous read-only, root /tmp/torvitro-ftp (the test writes its files there).
# The test App.config's FtpPath/FtpUser/FtpPwd/FtpTestRoot point here. Called by .ci/run.
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
FTP_ROOT=/tmp/torvitro-ftp
FTP_PORT=2121
CONF=/tmp/torvitro-vsftpd.conf

command -v vsftpd >/dev/null 2>&1 || { apt-get update -qq; apt-get install -y -qq vsftpd >/dev/null; }
mkdir -p "$FTP_ROOT" /var/run/vsftpd/empty
chmod 755 "$FTP_ROOT"

if ! (exec 3<>/dev/tcp/127.0.0.1/$FTP_PORT) 2>/dev/null; then
  cat > "$CONF" <<CONF
listen=YES
listen_ipv6=NO
listen_address=127.0.0.1
listen_port=$FTP_PORT
background=YES
anonymous_enable=YES
no_anon_password=YES
anon_root=$FTP_ROOT
local_enable=NO
write_enable=NO
pasv_enable=YES
pasv_address=127.0.0.1
pasv_min_port=30000
pasv_max_port=30100
connect_from_port_20=NO
seccomp_sandbox=NO
secure_chroot_dir=/var/run/vsftpd/empty
xferlog_enable=NO
CONF
  vsftpd "$CONF"
  for _ in $(seq 1 20); do (exec 3<>/dev/tcp/127.0.0.1/$FTP_PORT) 2>/dev/null && break; sleep 0.5; done
fi
