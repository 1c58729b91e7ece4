#!/bin/sh
# Run on the TestPro by TestProUpgradeService after it uploads this file to / and the firmware
# package to /root/OSUpgrade.zip: unpacks the package over the device's root, logging to /upgrade.log.
cd /
unzip -o /root/OSUpgrade.zip -d / >> /upgrade.log 2>&1
