#!/usr/bin/env bash
# Meter stand-in: publishes one payload file as meter ID of site SITE on se3/SITE/ID/SUBJECT with
# mosquitto_pub, the way a meter or gateway reports to the program's MQTT broker. The first six bytes
# of a measurement file (year-2000, month, day, hour, minute, second) are replaced by the time now
# (UTC for the *_v4 subjects, else local time); device and cache payloads are sent as they are.
# Usage: play.sh SITE ID SUBJECT [FILE]   (HOST and PORT from the environment, default localhost:1883)
set -euo pipefail
site=$1 id=$2 subject=$3
dir=$(dirname "$0")
case $subject in
  device) file=${4:-$dir/device.json} ;;
  *) file=${4:-$dir/${subject/_v4/_v3}.bin} ;;
esac
pub=(mosquitto_pub -h "${HOST:-localhost}" -p "${PORT:-1883}" -t "se3/$site/$id/$subject")
case $subject in
  device|cache) "${pub[@]}" -f "$file" ;;
  *)
    utc=; [[ $subject == *_v4 ]] && utc=-u
    { for v in $(date $utc '+%y %m %d %H %M %S'); do printf "\\x$(printf %02x $((10#$v)))"; done
      tail -c +7 "$file"; } | "${pub[@]}" -s ;;
esac
