#!/usr/bin/env bash
# Installs, on Debian and as root, what the game, its content build and its tests need.
set -euo pipefail
apt-get update
DEBIAN_FRONTEND=noninteractive apt-get install -y xvfb xauth libsdl2-2.0-0 libopenal-dev \
    libgl1-mesa-dri libglx-mesa0 libfreeimage-dev libfreetype-dev ffmpeg fontconfig fonts-dejavu-core
# The content builder runs mgcb-ffprobe and mgcb-ffmpeg for each sound; MonoGame ships none for Arm.
ln -sf /usr/bin/ffprobe /usr/local/bin/mgcb-ffprobe
ln -sf /usr/bin/ffmpeg /usr/local/bin/mgcb-ffmpeg
